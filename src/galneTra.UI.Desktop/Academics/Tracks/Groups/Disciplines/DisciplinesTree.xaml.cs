/*
 * Tree of disciplines for a staff member that reports the selected schedule event through the
 * DisciplineSelectionChanged event. LoadViewModel sets a new view model as DataContext; the
 * DataContextChanged handler copies it into ViewModel and hooks its OnLoaded event to expand the
 * tree's first item. The StaffId property forwards to the view model, so DataContext must be
 * assigned before StaffId is read or set, which is the order LoadViewModel follows.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.UI.Desktop.Shared.Extensions;
using ReactiveUI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups.Disciplines
{
    public partial class DisciplinesTree : UserControl, IViewFor<DisciplinesTreeViewModel>
    {
        public DisciplinesTree()
        {
            InitializeComponent();
            WpfLogger.TrackPageView<DisciplinesTree>(this);
            DataContextChanged += (_, _) =>
            {
                ViewModel = DataContext as DisciplinesTreeViewModel;

                if (ViewModel != null)
                {
                    // Each DataContext change that carries a view model adds one more OnLoaded
                    // handler to that view model.
                    ViewModel.OnLoaded += (_, _) =>
                    {
                       _main_three.OpenFirstItem();
                    };
                }
            };
        }

        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
        {
            // Only ScheduleEvent nodes raise the event; selecting any other node type does
            // nothing.
            if (_main_three.SelectedItem is ScheduleEvent scheduleEvent)
            {
                DisciplineSelectionChanged?.Invoke(this, new EventArgs<ScheduleEvent>(scheduleEvent));
            }
        }

        /// <summary>
        /// Event to subscribe to for updates on discipline selection changes
        /// </summary>
        public event EventHandler<EventArgs<ScheduleEvent>> DisciplineSelectionChanged;

        /// <summary>
        /// Staff Id forwarded to the view model
        /// </summary>
        public Id StaffId
        {
            get => ViewModel.StaffId;

            set
            {
                // Skips the assignment when the id is unchanged.
                if (ViewModel.StaffId != value)
                {
                    ViewModel.StaffId = value;
                }
            }
        }

        internal void LoadViewModel()
        {
            DataContext = new DisciplinesTreeViewModel();
            // The workspace is cast to OrganizationSpace, and a missing StaffId becomes the
            // default Id.
            StaffId = ((OrganizationSpace)App.Settings.Workspace).StaffId.GetValueOrDefault();
        }

        public async void Refresh()
        {
            // Does nothing when no view model is set.
            ViewModel?.Refresh();
        }

        #region View Model

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (DisciplinesTreeViewModel)value;
        }

        public DisciplinesTreeViewModel ViewModel
        {
            get => (DisciplinesTreeViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(DisciplinesTreeViewModel), typeof(DisciplinesTree), new PropertyMetadata(null));

        #endregion
    }
}
