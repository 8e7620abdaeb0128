/*
 * Form for adding a course to a group. Its choices cascade: the constructor loads tracks, the
 * track handler loads that track's groups, and the group handler loads disciplines, with each list
 * then selecting its first entry. The data context is a new CourseModel tied to the constructor's
 * group id, and the execute command saves it through the base form. If no track comes back, the
 * form closes and an error is shown instead.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups.Disciplines;

public partial class AddCourse : FormBase<AddCourse, CourseClient, CourseModel, CourseCreateForm, CourseUpdateForm>
{
    private readonly Id _groupId;

    public AddCourse(Id groupId)
    {
        _groupId = groupId;
        
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        
        
        Title = galneTra.Academics.ViewModels.Resources.R.Course;
        Description = galneTra.Academics.ViewModels.Resources.R.Discipline_Description;
        
        Dispatcher.InvokeAsync(async () =>
        {
            _tracks.ItemsSource =await App.Get<GroupClient>().TracksExcept(groupId).ToListAsync();
            // An empty track list leaves nothing to pick, and returning here keeps the
            // GetItemAt(0) below from running on an empty list.
            if (_tracks.Items.Count == 0)
            {
                App.CloseForm(this);
            
                await App.ShowError(galneTra.Academics.ViewModels.Resources.R.No_track_found);
                return;
            }

            _tracks.SelectedValue = ((TrackModel)_tracks.Items.GetItemAt(0)).Id;

            CourseModel model = new()
            {
                GroupId = groupId,
                Weight = 0
            };
            
            // The model is created only after a track was found, with Weight starting at 0, and
            // the result of Reset becomes the form's binding source.
            _form.DataContext = model.Reset();
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        await Save(_form);
    }

    private async void _GROUPS_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The selected value is cast to Id below, so a null selection skips the request and leaves
        // the discipline list unchanged.
        if (_groups.SelectedValue == null) return;
        
        _disciplines.ItemsSource =await App.Get<DisciplineClient>().NonCourses((Id)_groups.SelectedValue, _groupId).ToListAsync();
        _disciplines.SelectedIndex = 0;
    }

    private async void _TRACKS_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_tracks.SelectedItem == null) return;
        
        // Groups are requested for the selected track while this form's own group is excluded;
        // each of the two callbacks sets one filter value.
        _groups.ItemsSource =await App.Get<GroupClient>().TrackGroupsExcept(e =>
        {
            e.TrackId = ((TrackModel)_tracks.SelectedItem).Id;
        }, e =>
        {
            e.GroupId = _groupId;
        }).ToListAsync();
        _groups.SelectedIndex = 0;
    }
}
