/*
 * Opens a form for creating or editing a group with a requirement, credits and an optional
 * preceding group. The constructor queues its loading on the dispatcher. Only a new group checks
 * the track; both paths fill the preceding-group and section lists. An existing group is fetched with its
 * fixed choices locked. Executed hands whatever is bound to _form to Save.
 */
namespace galneTra.UI.Desktop.Views.Pedagogy.Groups;

using App.Sdk.Branches;
using App.Sdk.Campaigns;
using Base;
using Platform.Geo.Standard;
using Platform.Models.Admissions.Enums;
using Platform.Standard.Models.Indentifier;
using Platform.ViewModels.Branches.Tracks;
using Platform.ViewModels.Campaigns.Sections;
using Platform.ViewModels.Branches.Groups;
using Platform.WPF.Shared.Telemetry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Platform.ViewModels.Branches.Groups.Forms;

/// <summary>
/// Interaction logic for AddGroupMld.xaml
/// </summary>
public partial class AddGroupMld
{
	public AddGroupMld(Id trackId, Id id = default)
	{
		InitializeComponent();

		Tracky.TrackPageView(this);

		Dispatcher.InvokeAsync(async () =>
		{
			Title = Lang.Group;

			if (id.IsEmpty)
			{
				var track = await App.Get<TrackClient>().ByIdAsync(trackId);

				if (track is null)
				{
					App.CloseForm(this);
					await App.ShowError(Lang.Select_a_track);
					return;
				}

				// Each entry maps a display name to a group Id, and None maps to Id.Empty so that
				// no preceding group can be chosen.
				_previews.ItemsSource = new Dictionary<string, Id>{{Lang.None, Id.Empty}}.Union(await App.Get<GroupClient>().GroupsDictionary(trackId));
				_sections.ItemsSource = new List<SectionModel>
				                        {
					                        new() {Id = Id.Empty, Name = Lang.None}
				                        }
				                        .Union(await App.Get<SectionClient>().Query(App.Settings.Account.SchoolId).ToListAsync());

				// Defaults are one credit, capacity 30, the FLOORING requirement, no preceding
				// group and an empty Id.
				_form.DataContext = new GroupModel {TrackId = trackId, Credit = 1, Capacity = 30, Requirement = Requirement.FLOORING, PreviewGroupId = Id.Empty, Id = Id.Empty};
			}
			else
			{
				_requirement.IsEnabled = false;
				_previews.IsEnabled    = false;
				_sections.IsEnabled = false;
				SubTitle               = Lang.Editing;
				_previews.ItemsSource = new Dictionary<string, Id>{{Lang.None, Id.Empty}}.Union(await App.Get<GroupClient>().GroupsDictionary(trackId));
				_sections.ItemsSource = new List<SectionModel>
				                        {
					                        new() {Id = Id.Empty, Name = Lang.None}
				                        }
				                        .Union(await App.Get<SectionClient>().Query(App.Settings.Account.SchoolId).ToListAsync());
				_form.DataContext      = await App.Get<GroupClient>().ByIdAsync(id);
			}

			// The row shows only when the list holds more than the None entry.
			if (_sections.Items.Count > 1)
			{
				_row_1.Height     = GridLength.Auto;
				_sections.Visibility = Visibility.Visible;
			}
		});
	}

	protected override async void Executed(object sender, ExecutedRoutedEventArgs e) =>
		await Save<GroupClient, GroupModel>(_form);
}
