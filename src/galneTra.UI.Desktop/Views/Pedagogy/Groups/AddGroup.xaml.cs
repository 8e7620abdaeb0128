/*
 * Opens a form for creating or editing a group in a track. The constructor queues its loading on
 * the dispatcher, checks that the track exists and fills the level and section lists. It then
 * binds either a new default model or the fetched group to _form, which Executed later hands to
 * Save.
 */
namespace galneTra.UI.Desktop.Views.Pedagogy.Groups;

using App.Sdk.Branches;
using App.Sdk.Campaigns;
using Base;
using Microsoft.AspNetCore.JsonPatch.Operations;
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
/// Interaction logic for AddGroup.xaml
/// </summary>
public partial class AddGroup
{
	public AddGroup(Id trackId, Id id = default)
	{
		InitializeComponent();

		Tracky.TrackPageView(this);

		// This runs after the constructor returns, so the window appears before the service calls
		// finish.
		Dispatcher.InvokeAsync(async () =>
		{
			Title              = Lang.Group;
			_levels.ItemsSource = await App.Get<TrackClient>().Levels(trackId);

			var track = await App.Get<TrackClient>().ByIdAsync(trackId);

			// The form closes before the error shows, and returning here leaves _form without a
			// data context.
			if (track is null)
			{
				App.CloseForm(this);
				await App.ShowError(Lang.Select_a_track);
				return;
			}

			_levels.ItemsSource = await App.Get<TrackClient>().Levels(trackId);
			// The None entry with Id.Empty comes first, so a group can be left without a section.
			_sections.ItemsSource = new List<SectionModel>
			                        {
				                        new() { Id = Id.Empty, Name = Lang.None }
			                        }
			                        .Union(await App.Get<SectionClient>().Query(App.Settings.Account.SchoolId).ToListAsync());

			if (id.IsEmpty)
			{
				_form.DataContext = new GroupModel {TrackId = trackId, Level = 1, Capacity = 30, SectionId = Id.Empty};
			}
			else
			{
				SubTitle = Lang.Editing;
				_form.DataContext = await App.Get<GroupClient>().ByIdAsync(id);
				// An existing group keeps its level and section.
				_levels.IsEnabled = false;
				_sections.IsEnabled = false;
			}

			// One item means only the None entry is present, so the section row stays collapsed.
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
