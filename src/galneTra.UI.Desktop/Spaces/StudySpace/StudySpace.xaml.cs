/*
 * Hub page whose buttons each open another screen: groups, rooms and activities, staffs,
 * schedules, study planning and analytics. Every click builds a new page instance, so that page's
 * constructor runs again and reloads its data.
 */
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Spaces.AdminSpace;
using galneTra.UI.Desktop.Views.Pedagogy.Campus;
using galneTra.UI.Desktop.Views.Pedagogy.Schedules;
using galneTra.UI.Desktop.Views.Staffs;

namespace galneTra.UI.Desktop.Spaces.StudySpace;

/// <summary>
///     Interaction logic for StudySpace.xaml
/// </summary>
public partial class StudySpace
{
    public StudySpace()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);
    }

    private void _STATISTIC_OnClick(object sender, RoutedEventArgs a)
    {
        // Navigation is queued on the dispatcher rather than done inside the click handler, so the
        // handler returns before the new page is built; every button below uses the same pattern.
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
            App.Navigate(new StudyPlanning());
        });
    }

    private void _SCHEDULES_OnClick(object sender, RoutedEventArgs a)
    {
        Dispatcher.InvokeAsync(() =>
        {
            App.Navigate(new SchedulesView());
        });
    }
}
