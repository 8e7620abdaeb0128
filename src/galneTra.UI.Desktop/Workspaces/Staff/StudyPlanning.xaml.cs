/*
 * Study-planning page that links a campaign selector, a discipline list, a lesson view and a
 * discipline attendance view. Setup queued on the dispatcher wires the clients, scopes attendance
 * to the staff member and fills the campaign selector. Choosing a discipline or a campaign pushes
 * the same id into both the lesson view and the attendance view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using Humanizer;

namespace galneTra.UI.Desktop.Workspaces.Staff;

public sealed partial class StudyPlanning
{
	public StudyPlanning(Id? staffId)
	{
		InitializeComponent();
		this.TrackPageView<StudyPlanning>();

		Dispatcher.InvokeAsync(async () =>
		                       {
			                       _disciplines.LoadViewModel();

			                       _discipline_attendance.Client = App.Get<AssiduityClient>();
			                       _discipline_attendance.StaffId = staffId.GetValueOrDefault();

			                       _lessons.Client = App.Get<LessonClient>();

			                       // Campaigns are requested with the workspace Id as organization
			                       // and StartOn set to the current time, then keyed by Id with
			                       // Name as the label.
			                       _academics.ItemsSource = (await App.Get<CampaignClient>()
			                                                          .All(e =>
			                                                               {
				                                                               e.OrganizationId = App.Settings.Workspace.Id;
			                                                               },
			                                                               e =>
			                                                               {
				                                                               e.StartOn = DateTime.Now;
			                                                               }).ToListAsync()).ToObservableDictionary(a => (object)a.Id, a => a.Name);
		                       });
	}

	private async void _SUBJECTS_OnDisciplineSelectionChanged(object? sender, galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent> eventArgs)
	{
		// A null sender, a null result or an empty result is ignored.
		if (sender == null || eventArgs.Result is not { IsEmpty: false }) return;

		// Both views receive the discipline before the lookup, so they update even if it isn't
		// found; only the title depends on the lookup.
		_lessons.DisciplineId = _discipline_attendance.DisciplineId = eventArgs.Result.Id;
		var discipline = await App.Get<DisciplineClient>().ByIdAsync(eventArgs.Result.Id);
		if (discipline == null) return;

		_page_header.Title = string.Format(R.StudyPlanning_Attendance__0_, discipline.Name.Pascalize());
	}

	private void _ACADEMICS_OnOnSelectionChanged(object? sender, EventArgs e)
	{
		if (sender == null) return;

		// The sender itself is unboxed as the Id, so the selector must raise this event with the
		// selected Id as its sender.
		_lessons.CampaignId = _discipline_attendance.CampaignId = (Id)sender;
	}
}
