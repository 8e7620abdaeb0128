/*
 * Lists a staff member's groups and the students of the selected group. Setup queued on the
 * dispatcher scopes the groups control to the staff id. Selecting a group filters the students,
 * then loads the group's track and campaigns to title the page and fill the year selector. A
 * choice in the year selector filters the students further by campaign.
 */
using System;
using System.Linq;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Branches;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Workspaces.Staff;

public sealed partial class StaffStudents
{
	/// <summary>
	/// Placeholder with empty ids until a group selection finishes loading and replaces it.
	/// </summary>
	private GroupModel _group = new()
	                            {
		                            Id = Id.Empty,
		                            SectionId = Id.Empty
	                            };

	public StaffStudents(Id? staffId)
	{
		InitializeComponent();
		this.TrackPageView<StaffStudents>();

		Dispatcher.InvokeAsync(() =>
		                       {
			                       // A null staff id becomes the default Id.
			                       _groups.StaffId = staffId.GetValueOrDefault();
			                       _students.LoadServices();
			                       _groups.Refresh();
		                       });
	}

	private void AcademicSelector_OnOnSelectionChanged(object? sender, EventArgs e)
	{
		if (sender == null) return;

		_students.CampaignId = new Id(sender.ToString()!);
	}

	private async void _groups_OnGroupSelectionChanged(object? sender, GroupModel group)
	{
		_students.GroupId = group?.Id ?? Id.Empty;
		// With no group selected, the students are reset to Id.Empty; a null group or a null Id
		// stops here before any fetch.
		if (group is not { Id: { } }) return;

		App.Run(() => App.Get<TrackClient>().ByIdAsync(group.TrackId), () => App.Get<GroupClient>().Campaigns(group.Id).ToListAsync(), result =>
		                                                                                                      {
			                                                                                                      var (track, campaign) = result;

			                                                                                                      _page_header.Title = $"{group.Name} - {track?.Name}";
			                                                                                                      // Each campaign becomes an entry keyed by its Id,
			                                                                                                      // boxed to object, with its Name as the label.
			                                                                                                      _year_selector.ItemsSource = campaign?.ToObservableDictionary(a => (object)a.Id, a => a.Name);
			                                                                                                      _group = group;
		                                                                                                      });
	}
}
