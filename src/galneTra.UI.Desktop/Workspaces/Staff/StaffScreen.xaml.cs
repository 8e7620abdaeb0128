/*
 * Staff agenda page whose setup is queued on the dispatcher. Once it runs, it titles the page with
 * the account's full name and scopes the schedule, specialty tree and documents to the workspace's
 * staff member for the current week.
 */
using System;
using System.Windows.Controls;
using galneTra.App.Sdk;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.Calendar;

namespace galneTra.UI.Desktop.Workspaces.Staff;

public sealed partial class StaffScreen
{
	public StaffScreen()
	{
		InitializeComponent();
		this.TrackPageView<StaffScreen>();

		Dispatcher.InvokeAsync(() =>
		       {
			       _page_header.Title = App.Settings.Workspace.Account?.FullName;
			       _schedule_view.For(ScheduleOwner.Staff);
			       // If the workspace is null, the cast yields null and the owner falls back to
			       // Id.Empty.
			       _schedule_view.OwnerId = ((OrganizationSpace)App.Settings.Workspace)?.StaffId ?? Id.Empty;
			       _schedule_view.StartOn = DateTime.Now.StartOfWeek();
			       _schedule_view.EndsOn = DateTime.Now.EndOfWeek();
			       _specialty_tree.StaffId = ((OrganizationSpace)App.Settings.Workspace)?.StaffId ?? Id.Empty;
			       _staff_docs.StaffId = ((OrganizationSpace)App.Settings.Workspace)?.StaffId ?? Id.Empty;
		       });
	}
}
