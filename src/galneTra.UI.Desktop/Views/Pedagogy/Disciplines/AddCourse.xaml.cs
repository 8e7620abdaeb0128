/*
 * Form for adding a course to a group through three chained lists: tracks, then that track's
 * groups, then disciplines. Choosing a track loads its groups and selects the first one, which
 * loads the disciplines and selects the first one. Setting the default track at startup therefore
 * fills the whole chain. Executed saves the bound Course.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.UI.Desktop.Components.Base;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.ViewModels.Studies.Courses;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Pedagogy.Disciplines
{
    public partial class AddCourse : FormBase<AddCourse>
    {
        /// <summary>
        /// The target group, which is passed to every list query.
        /// </summary>
        private readonly Id _groupId;

        public AddCourse(Id groupId)
        {
            _groupId = groupId;

            InitializeComponent();
            this.TrackPageView();
            this.Dispatcher.InvokeAsync<Task>(async () =>
            {
                this.Title = Platform.Geo.Standard.Lang.Course;

                _tracks.ItemsSource = await App.Get<GroupClient>().TracksExcept(groupId).ToListAsync();
                // With no track to offer, the form closes and then the error is shown.
                if (this._tracks.Items.Count == 0)
                {
                    App.CloseForm(this);

                    await App.ShowError(Platform.Geo.Standard.Lang.No_track_found);

                    return;
                }

                // Setting the selected value fires _TRACKS_OnSelectionChanged, which starts the
                // chain of loads.
                var default_track_Id = ((Track)this._tracks.Items.GetItemAt(0)).Id;
                this._tracks.SelectedValue = default_track_Id;
                // Coefficient starts at 0 and is edited through the bound text box.
                _form.DataContext = new Course { GroupId = (long)groupId, Coefficient = 0 };
            });
        }

        protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            await Save<CourseClient, CourseModel>(_form);
        }

        private async void _GROUPS_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_groups.SelectedValue == null)
                return;
            // Disciplines are asked for using both the chosen group and the target group.
            _disciplines.ItemsSource = await App.Get<DisciplineClient>()
                .NonCourses((Id)this._groups.SelectedValue, _groupId).ToListAsync();
            _disciplines.SelectedIndex = 0;
        }

        private async void _TRACKS_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_tracks.SelectedItem == null)
                return;

            _groups.ItemsSource =
                await App.Get<GroupClient>().TrackGroupsExcept(((TrackModel)_tracks.SelectedItem).Id, _groupId)
                    .ToListAsync();
            _groups.SelectedIndex = 0;
        }
    }
}
