/*
 * Tree view of schedule events for a staff member over a date range, backed by an EventsViewModel.
 * Hosts may set StaffId, StartOn, EndsOn and ShowExamsOnly before the view model exists. Those
 * values wait in nullable backing fields and are copied into the view model created on the
 * dispatcher, after which the properties read and write the view model directly. Selecting a tree
 * item raises SessionSelectionChanged with that item as sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ReactiveUI;

using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.ViewModels;

namespace galneTra.UI.Desktop.Workspaces.Staff
{
    /// <summary>
    /// Interaction logic for EventsView.xaml
    /// </summary>
    public partial class EventsView : UserControl, IViewFor<EventsViewModel>, IRefresh
    {
        public EventsView()
        {
            InitializeComponent();

            WpfLogger.TrackPageView(this);

            // Each new data context becomes the ViewModel, and once that view model reports it has
            // loaded, the first tree item is opened.
            DataContextChanged += (_, _) =>
            {
                ViewModel = DataContext as EventsViewModel;

                if (ViewModel != null)
                    ViewModel.OnLoaded += (_, _) =>
                    {
                        _main_three.OpenFirstItem();
                    };
            };

            // Queued on the dispatcher rather than run now, so properties a host sets right after
            // constructing this control land in the backing fields first and are carried into the
            // new view model. A null field becomes the default value.
            Dispatcher.InvokeAsync(() => DataContext =
                new EventsViewModel
                {
                    StaffId = _staffId ?? default,

                    StartOn = _startOn ?? default,

                    EndsOn = _endsOn ?? default,

                    ShowExamsOnly = _showExamsOnly ?? default,
                });
        }

        private void _events_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
        {
            // The selected item, not this control, is passed as sender, and the handlers in the
            // attendance and grading pages test it for ScheduleEvent.
            SessionSelectionChanged?.Invoke(_main_three.SelectedItem, new EventArgs());
        }

        public event EventHandler SessionSelectionChanged;

        #region Properties

        Id?_staffId;

        public Id? StaffId
        {
            get => ViewModel?.StaffId ?? _staffId ?? default;

            set
            {
                if (ViewModel != null)
                    ViewModel.StaffId = value ?? default;

                else _staffId = value;
            }
        }

        /// <summary>
        /// Until a view model exists, the range defaults to the last three months ending now.
        /// </summary>
        DateTime? _startOn = DateTime.Now.AddMonths(-3);

        public DateTime? StartOn
        {
            get => ViewModel?.StartOn.LocalDateTime ?? _startOn ?? default;

            set
            {
                if (ViewModel != null)
                    ViewModel.StartOn = value ?? default;

                else _startOn = value;
            }
        }

        DateTime? _endsOn = DateTime.Now;

        public DateTime? EndsOn
        {
            get => ViewModel?.EndsOn.LocalDateTime ?? _endsOn ?? default;

            set
            {
                if (ViewModel != null)
                    ViewModel.EndsOn = value ?? default;

                else _endsOn = value;
            }
        }

        bool? _showExamsOnly;

        public bool? ShowExamsOnly
        {
            get => ViewModel?.ShowExamsOnly ?? _showExamsOnly ?? default;

            set
            {
                if (ViewModel != null)
                    ViewModel.ShowExamsOnly = value ?? default;

                else _showExamsOnly = value;
            }
        }

        #endregion

        public async void Refresh() => ViewModel?.Refresh();

        #region ViewModel

        /// <summary>
        /// Dependency property that stores the view model for ReactiveUI's IViewFor, which the
        /// explicit interface member below maps onto with a cast.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(EventsViewModel), typeof(EventsView), new PropertyMetadata(null));

        object? IViewFor.ViewModel
        {
            get => ViewModel;

            set => ViewModel = (EventsViewModel?)value;
        }

        public EventsViewModel? ViewModel
        {
            get => (EventsViewModel?)GetValue(ViewModelProperty);

            set => SetValue(ViewModelProperty, value);
        }

        #endregion
    }
}
