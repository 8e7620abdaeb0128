/*
 * Shows a staff member's specialties through a SpecialtyTreeViewModel the control creates for
 * itself; StaffId passes straight through to it, and Add opens a SpecialtyPicker whose close
 * callback refreshes the view model so changes made in the picker appear.
 */
using System.Windows;
using System.Windows.Controls;

using ReactiveUI;

using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.ViewModels.Enums;

namespace galneTra.UI.Desktop.Views.Staffs {
    public partial class SpecialtyTree: UserControl, IViewFor<SpecialtyTreeViewModel>, IRefresh {
        public SpecialtyTree() {
            InitializeComponent();

            Tracky.TrackPageView(this);

            // Keeps ViewModel in step with DataContext for the assignment below and any later one;
            // a DataContext of another type leaves ViewModel null.
            DataContextChanged += (_, _) => {
                ViewModel = DataContext as SpecialtyTreeViewModel;
            };

            DataContext = new SpecialtyTreeViewModel();
        }

        public Id StaffId {
            // Both accessors go straight to the view model, so StaffId needs ViewModel to be set.
            get => ViewModel.StaffId;
            set => ViewModel.StaffId = value;
        }

        private async void AddSpecialty_OnClick(object sender, RoutedEventArgs a) {
            // The picker copies StaffId when it is built, so the id must be set before Add is
            // clicked.
            await App.ShowForm(new SpecialtyPicker(StaffId), 
                               _ => {
                                   ViewModel?.Refresh();
                               }, true);
        }

        public void Refresh() {
            ViewModel?.Refresh();
        }

        #region Implementation of IViewFor

        object IViewFor.ViewModel {
            get => ViewModel;
            // Objects of another type become null rather than raising an error.
            set => ViewModel = value as SpecialtyTreeViewModel;
        }

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel), typeof(SpecialtyTreeViewModel), typeof(SpecialtyTree), 
            new PropertyMetadata(default(SpecialtyTreeViewModel)));

        public SpecialtyTreeViewModel ViewModel {
            get => (SpecialtyTreeViewModel) GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        #endregion
    }
}
