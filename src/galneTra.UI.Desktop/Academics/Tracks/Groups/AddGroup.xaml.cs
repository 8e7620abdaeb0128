/*
 * Builds the add-or-edit form for a group of a track. The constructor queues its loading work on
 * the UI dispatcher, so the window exists before any data arrives. That work checks that the track
 * exists, fills the level and section pickers, and then binds either a fresh create form or a
 * loaded group to _form. Executing the command hands whatever _form is bound to over to the base
 * Save.
 */
using galneTra.App.Sdk;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups;

public partial class AddGroup
{
    public AddGroup(Id trackId, Id id = default)
    {
        InitializeComponent();
        this.TrackPageView();

        Title = R.Group;
        Description = R.Group_Description;
        // Everything in this block runs after the constructor returns; if the track is missing,
        // the form closes first and then reports the error, so it never stays open half filled.
        Dispatcher.InvokeAsync(async () =>
        {
            _levels.ItemsSource = await App.Get<TrackClient>().Levels(trackId);
            var model = await App.Get<TrackClient>().ByIdAsync(trackId);
            if (model == null)
            {
                App.CloseForm(this, null);
                await App.ShowError(R.Select_a_track);
                return;
            }

            _levels.ItemsSource = await App.Get<TrackClient>().Levels(trackId);
            // A None entry with Id.Empty heads the list so a group can be left without a section;
            // after it come the sections of the current workspace school.
            _sections.ItemsSource = new List<SectionModel>
            {
                new()
                {
                    Id=Id.Empty,
                    Name = Lang.None,
                }
            }.Union(await App.Get<SectionClient>().Query(e =>
            {
                e.SchoolId = App.Settings.Workspace.SchoolId;
            }).ToListAsync());
            if (id.IsEmpty)
            {
                // New groups start at level 1 with 30 places and the number the group client hands
                // out next, and SectionId matches the None entry above.
                var data = new GroupCreateForm
                {
                    TrackId = trackId,
                    Level = 1,
                    Capacity = 30,
                    Number = await App.Get<GroupClient>().NextNumberAsync(),
                    SectionId = Id.Empty
                };
                _form.DataContext = data;
            }
            else
            {
                SubTitle = Lang.Editing;
                var data = await App.Get<GroupClient>().ByIdAsync(id);
                _form.DataContext = data.Reset();
                // Level and section are locked once a group exists, while the other fields stay
                // editable.
                _levels.IsEnabled = false;
                _sections.IsEnabled = false;
            }
            // The count includes the None entry: with two school sections it is 3 and the row is
            // shown, but with none it is 1 and the row keeps its markup settings.
            if (_sections.Items.Count > 1)
            {
                _row_1.Height = GridLength.Auto;
                _sections.Visibility = Visibility.Visible;
            }
        });
    }
    protected override async void Executed(object sender, ExecutedRoutedEventArgs e) =>
        await Save(_form);
}
