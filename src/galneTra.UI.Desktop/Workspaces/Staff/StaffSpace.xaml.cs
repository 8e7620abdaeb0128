/*
 * Staff home page: each button handler builds a new target page and hands it to App.Navigate,
 * passing the workspace's staff id to the pages scoped to one staff member.
 */
using System.Windows;
using galneTra.App.Sdk;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.Standard.Extensions;
using galneTra.UI.Desktop.Workspaces.Secretary;

namespace galneTra.UI.Desktop.Workspaces.Staff;

public sealed partial class StaffSpace
{
	private void _My_Groups_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		// The workspace is cast directly to OrganizationSpace, which holds the StaffId these pages
		// are scoped to.
		App.Navigate(new StaffStudents(((OrganizationSpace)App.Settings.Workspace).StaffId));
	}

	public StaffSpace()
	{
		InitializeComponent();
		this.TrackPageView<StaffSpace>();
	}

	private void _AGENDA_BUTTON_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		App.Navigate(new StaffScreen());
	}

	private void _CORRECTION_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		App.Navigate(new Grading(((OrganizationSpace)App.Settings.Workspace).StaffId));
	}

	private void _Attendance_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		App.Navigate(new AttendanceTaking(((OrganizationSpace)App.Settings.Workspace).StaffId));
	}

	private void _STATS_OnClick(object sender, RoutedEventArgs a)
	{
		// This navigation, like the one in the study-plan handler, is queued on the dispatcher
		// instead of running inside the click handler.
		Dispatcher.InvokeAsync(() =>
		                       {
			                       App.Navigate(new AnalyticsScreen());
		                       });
	}

	private void _schedule_PLAN_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		Dispatcher.InvokeAsync(() =>
		                       {
			                       App.Navigate(new StudyPlanning(((OrganizationSpace)App.Settings.Workspace).StaffId));
		                       });
	}
}
