/*
 * Lets the user tick disciplines for one staff member: the constructor stores the staff id and
 * loads the discipline tree, and each checkbox click sends that discipline's id and its new ticked
 * state to the client.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CommunityToolkit.Mvvm.ComponentModel;

using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Resources;

namespace galneTra.UI.Desktop.Views.Staffs {
    [ObservableObject]
    public partial class SpecialtyPicker: UserControl, IRefresh {
        public SpecialtyPicker(Id staffId) {
            // Set before Refresh runs, because Refresh reads StaffId; writing the field skips the
            // generated property's change notification.
            _staffId = staffId;

            InitializeComponent();
            
            Tracky.TrackPageView(this);

            Refresh();
        }

        [ObservableProperty]
        private Id _staffId;

        private async void Discipline_OnChecked(object sender, RoutedEventArgs a) {
            Tracky.TrackClick(this, nameof(Discipline_OnChecked));

            // Click is raised after the toggle, so IsChecked already holds the new state; a null
            // (indeterminate) value counts as unticked.
            var check = (sender as CheckBox)?.IsChecked ?? false;

            if((sender as FrameworkElement)?.DataContext is not Platform.ViewModels.Shared.GrandChild child) return;

            await App.Get<DisciplineClient>().Specialty(StaffId, child.Id, check);
        }

        public void Refresh() {
            App.Run(_main_three, () => App.Get<DisciplineClient>().SpecialtyTree(StaffId, true));
        }
    }
}
