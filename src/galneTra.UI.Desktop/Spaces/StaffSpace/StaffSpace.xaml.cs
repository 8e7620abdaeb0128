/*
 * Launch page of the staff area: six buttons each open a new page through App.Navigate, and the
 * handlers that pass a staff id read it from App.Settings.Account at click time, so the target
 * page always gets the account signed in at that moment. Most handlers first record the click with
 * Tracky and then navigate in the same call. The statistics and study-planning handlers instead
 * queue the navigation on the dispatcher, so it runs after the click handler has returned. No
 * state is kept between clicks; every click builds a fresh page object.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Auth;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Community;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Populations;
using galneTra.App.Sdk.Schedules;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Community.Notifications.Forms;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.ViewModels.Booking.Reservations;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Markers;
using galneTra.Platform.ViewModels.Community.Notifications.Forms;
using galneTra.Platform.ViewModels.Populations.Persons;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.WPF.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.MVVM.Accounts;
using galneTra.UI.Desktop.MVVM.Enrollments;
using galneTra.UI.Desktop.MVVM.Reservations;
using galneTra.UI.Desktop.MVVM.Settings;
using galneTra.UI.Desktop.MVVM.Students;
using galneTra.UI.Desktop.MVVM.Study_Plans;
using galneTra.UI.Desktop.MVVM.Tariffs;
using galneTra.UI.Desktop.MVVM.Time_Slots;
using galneTra.UI.Desktop.Spaces.AdminSpace;
using galneTra.UI.Desktop.Views.Landing;
using galneTra.UI.Desktop.Views.Launchpad;
using galneTra.UI.Desktop.Views.Notifications;
using galneTra.UI.Desktop.Views.Pedagogy.Assessments;
using galneTra.UI.Desktop.Views.Pedagogy.Disciplines;
using galneTra.UI.Desktop.Views.Pedagogy.Enrollments;
using galneTra.UI.Desktop.Views.Pedagogy.Groups;
using galneTra.UI.Desktop.Views.Pedagogy.StudyPlans;
using Humanizer;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Spaces.StaffSpace;

/// <summary>
///     Interaction logic for StaffSpace.xaml
/// </summary>
internal partial class StaffSpace
{
    public StaffSpace()
    {
        InitializeComponent();
        
        // Runs in the constructor after InitializeComponent, so a page view is recorded once per
        // StaffSpace instance.
        Tracky.TrackPageView(target: this);
    }

    private void _My_Groups_OnClick(object sender, RoutedEventArgs a)
    {
        // Order in these handlers: record the click against this page, then navigate, so the click
        // is logged even if building the target page throws.
        Tracky.TrackClick<StaffSpace>(this);

        // The target page uses this staff id to scope its groups tree, so the groups listed are
        // those of the signed-in staff member.
        App.Navigate(new StaffStudents(App.Settings.Account.StaffId));
    }

    private void _AGENDA_BUTTON_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick<StaffSpace>(this);

        App.Navigate(new StaffScreen());
    }

    private void _CORRECTION_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick<StaffSpace>(this);

        App.Navigate(new Grading(App.Settings.Account.StaffId));
    }

    private void _Attendance_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick<StaffSpace>(this);

        App.Navigate(new AttendanceTaking(App.Settings.Account.StaffId));
    }

    private void _STATS_OnClick(object sender, RoutedEventArgs a)
    {
        // InvokeAsync only queues the navigation; it runs on the dispatcher once this handler has
        // finished, not inside the click.
        Dispatcher.InvokeAsync(() => { App.Navigate(new AnalyticsScreen()); });
    }

    private void _schedule_PLAN_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick<StaffSpace>(this);

        // Queued like the statistics button, but the click is recorded first, synchronously,
        // before the navigation is queued.
        Dispatcher.InvokeAsync(() => { App.Navigate(new StudyPlanning(App.Settings.Account.StaffId)); });
    }
}
