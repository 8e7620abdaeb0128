/*
 * Shows a form to add or edit a group under the given groupId, which the code looks up through the
 * track client and stores as TrackId. Loading is queued on the UI dispatcher and stops with an
 * error if no track comes back. Otherwise it fills the section picker and then binds either a new
 * group or the loaded one to _form, which the base Save receives on execute.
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
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups;

public partial class AddGroupTraining
{
    public AddGroupTraining(Id groupId, Id id = default)
    {
        InitializeComponent();
        this.TrackPageView();

        Title = R.Group;
        Description = R.Group_Description;
        Dispatcher.InvokeAsync(async () =>
        {
            // groupId is used here as a track id, and if no track is found the form closes before
            // the error is shown.
            var model = await App.Get<TrackClient>().ByIdAsync(groupId);
            if (model == null)
            {
                App.CloseForm(this, null);
                await App.ShowError(R.Select_a_track);
                return;
            }
            // The None entry with Id.Empty comes first so that the new group's SectionId below
            // selects it; the rest are the workspace school's sections.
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
                // Unlike the other group forms, this one sets no level, number or credit; it sets
                // only the track, 30 places and no section.
                var data = new GroupModel
                {
                    TrackId = groupId,
                    Capacity = 30,
                    SectionId = Id.Empty
                };
                _form.DataContext = data;
            }
            else
            {
                // The section is locked when an existing group is edited.
                _sections.IsEnabled = false;
                SubTitle = Lang.Editing;
                var data = await App.Get<GroupClient>().ByIdAsync(id);
                _form.DataContext = data.Reset();
            }
            // The section row appears only when at least one real section exists besides None.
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
