/*
 * Shows a form to add or edit a group of a track that carries a credit, a requirement and an
 * optional preview group. Loading is queued on the UI dispatcher. The new-group path first
 * confirms that the track exists, while the edit path loads the group directly without that check.
 * Both paths fill the preview and section pickers with a leading None entry before binding _form,
 * and executing the command passes _form to the base Save.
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

public partial class AddGroupMld
{
    public AddGroupMld(Id trackId, Id id = default)
    {
        InitializeComponent();
        this.TrackPageView();

        Title = R.Group;
        Description = R.Group_Description;
        // This runs after the constructor returns, so the window shows empty pickers until the
        // lookups finish.
        Dispatcher.InvokeAsync(async () =>
        {
            if (id.IsEmpty)
            {
                var model = await App.Get<TrackClient>().ByIdAsync(trackId);
                if (model == null)
                {
                    App.CloseForm(this, null);
                    await App.ShowError(R.Select_a_track);
                    return;
                }
                // A Union over a dictionary yields key/value pairs: None mapped to Id.Empty comes
                // first, then the track's groups from GroupsDictionary, so a group can be saved
                // with no preview.
                _previews.ItemsSource = new Dictionary<string, Id>
                {
                    {Lang.None,Id.Empty},

                }.Union(await App.Get<GroupClient>().GroupsDictionary(trackId));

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

                // A new group gets one credit, 30 places, a compulsory requirement and no preview;
                // Id is set to Id.Empty, the same value the constructor tests to tell a new group
                // from an edit.
                _form.DataContext = new GroupModel
                {
                    TrackId = trackId,
                    Credit = 1,
                    Capacity = 30,
                    Requirement = Requirement.Compulsory,
                    PreviewGroupId = Id.Empty,
                    Id = Id.Empty,
                };
            }
            else
            {
                // In edit mode the requirement, preview and section lists are filled but locked,
                // so those combos show what the loaded group holds.
                _requirement.IsEnabled = false;
                _previews.IsEnabled = false;
                _sections.IsEnabled = false;
                SubTitle = Lang.Editing;
                _previews.ItemsSource = new Dictionary<string, Id> {{Lang.None, Id.Empty}}.Union(await App.Get<GroupClient>().GroupsDictionary(trackId));
                _sections.ItemsSource = new List<SectionModel> {new() {Id = Id.Empty, Name = Lang.None}}
                    .Union(await App.Get<SectionClient>().Query(e => { e.SchoolId = App.Settings.Workspace.SchoolId; }).ToListAsync());
                // The group is bound only after both lists are filled, so its preview and section
                // values have entries to select when the combos read them.
                var data = await App.Get<GroupClient>().ByIdAsync(id);
                _form.DataContext = data.Reset();
            }
            // The section row shows only when the list holds more than the None entry.
            if (_sections.Items.Count > 1)
            {
                _row_1.Height = GridLength.Auto;
                _sections.Visibility = Visibility.Visible;
            }
        });
    }
    /// <summary>
    /// Save receives the form in either mode, whether its DataContext holds a new GroupModel or the
    /// loaded group after Reset.
    /// </summary>
    protected override async void Executed(object sender, ExecutedRoutedEventArgs e) =>
        await Save(_form);
}
