/*
 * Code-behind for the study hub page: each button handler queues a navigation on the dispatcher to
 * a newly built page for analytics, groups, rooms and activities, staff, study planning or
 * schedules. Because a new instance is made per click, each target page runs its constructor
 * setup, including any data loading, again every time.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.UI.Desktop.Academics.Schools.Campus;
using galneTra.UI.Desktop.Platform.Staffs;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Workspaces.Study
{
    /// <summary>
    /// Interaction logic for StudySpace.xaml
    /// </summary>
    public partial class StudySpace : Page
    {
        #region Constructors

        public StudySpace()
        {
            InitializeComponent();
            this.TrackPageView<StudySpace>();
        }

        #endregion Constructors

        #region Methods

        private void _STATISTIC_OnClick(object sender, RoutedEventArgs a)
        {
            // InvokeAsync queues the work, so the click handler returns before the target page is
            // constructed; every handler below does the same.
            Dispatcher.InvokeAsync(() =>
            {
                App.Navigate(new AnalyticsScreen());
            });
        }

        private void _GROUPS_OnClick(object sender, RoutedEventArgs a)
        {
            Dispatcher.InvokeAsync(() =>
            {
                App.Navigate(new GroupsView());
            });
        }

        private void _schedule_OnClick(object sender, RoutedEventArgs a)
        {
            Dispatcher.InvokeAsync(() =>
            {
                App.Navigate(new RoomsAndActivities());
            });
        }

        private void _STAFFS_OnClick(object sender, RoutedEventArgs a)
        {
            Dispatcher.InvokeAsync(() =>
            {
                App.Navigate(new StaffsView());
            });
        }

        private void _schedule_PLAN_OnClick(object sender, RoutedEventArgs a)
        {
            Dispatcher.InvokeAsync(() =>
            {
                // Each visit runs StudyPlanning's constructor, which fetches the campaign list
                // again.
                App.Navigate(new StudyPlanning());
            });
        }

        private void _SCHEDULES_OnClick(object sender, RoutedEventArgs a)
        {
            Dispatcher.InvokeAsync(() =>
            {
                App.Navigate(new Academics.Schedules.SchedulesView());
            });
        }

        #endregion Methods
    }
}
