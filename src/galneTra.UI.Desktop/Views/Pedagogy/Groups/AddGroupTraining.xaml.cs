/*
 * Opens a form for creating or editing a group, taking the track through groupId. The constructor
 * queues its loading on the dispatcher and closes the form if the track lookup returns null. It
 * then fills the section list and binds a new Group or the fetched group to _form, which Executed
 * passes to Save.
 */
namespace galneTra.UI.Desktop.Views.Pedagogy.Groups;

using App.Sdk.Branches;
using App.Sdk.Campaigns;
using Base;
using Platform.Geo.Standard;
using Platform.Models.Admissions.Enums;
using Platform.Models.Groups;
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

/// <summary>
/// Interaction logic for AddGroupTraining.xaml
/// </summary>
public partial class AddGroupTraining
{
	public AddGroupTraining(Id groupId, Id id = default)
	{
		InitializeComponent();

		Tracky.TrackPageView(this);

		Dispatcher.InvokeAsync(async () =>
		{
			Title = Lang.Group;
			// groupId is looked up as a track id, and it also becomes the TrackId of a new group.
			var track = await App.Get<TrackClient>().ByIdAsync(groupId);

			if (track is null)
			{
				App.CloseForm(this);
				await App.ShowError(Lang.Select_a_track);
				return;
			}

			_sections.ItemsSource = new List<SectionModel>
			                        {
				                        new() {Id = Id.Empty, Name = Lang.None}
			                        }
			                        .Union(await App.Get<SectionClient>().Query(App.Settings.Account.SchoolId).ToListAsync());
			
			if (id.IsEmpty)
			{
				// on this case, the group id is empty, when a new id will be added
				_form.DataContext = new Group {TrackId = groupId, Capacity = 30, SectionId = Id.Empty};
			}
			else
			{
				// An existing group keeps its section, so only a new group can choose one.
				_sections.IsEnabled = false;
				SubTitle         = Lang.Editing;
				_form.DataContext = await App.Get<GroupClient>().ByIdAsync(id);
			}

			// With just the None entry, a single item, the section row stays collapsed.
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
