/*
 * Shows a form for creating a study track or, when given a non-empty id, editing one. The
 * constructor binds either a new track with defaults or the track fetched by id, while the diploma
 * and grading-system lists load in separate runs. Two selection handlers keep the duration hint
 * and the level name in step with the chosen study system and level. Running the form's command
 * passes the bound track to the shared save routine.
 */
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.ViewModels.Branches.GradingSystems;
using galneTra.UI.Desktop.Components.Base;
using galneTra.App.Sdk.Branches;
using galneTra.Platform.Models.Groups;
using Humanizer;
using MaterialDesignThemes.Wpf;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Schools.Enums;
using galneTra.Platform.ViewModels.Branches.Tracks.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Pedagogy.Tracks;

/// <summary>
/// Interaction logic for AddTrack.xaml
/// </summary>
public partial class AddTrack
{
    public AddTrack(Id id = default, string? message = default)
    {
        InitializeComponent();
        this.TrackPageView();

        App.Run(async () =>
        {
            Title = Lang.Track;
            // A caller's message replaces the default Creating subtitle, but in edit mode it is
            // overwritten by Editing below.
            SubTitle = message ?? Lang.Creating;

            if (id.IsEmpty)
            {
                // Defaults for a new track are a duration of 3, grading system id 1, and a level
                // name already filled in from the default level.
                _form.DataContext = new TrackModel
                {
                    SchoolId = App.Settings.Account.SchoolId,
                    EducationSystem = new()
                    {
                        StudySystem = default,
                        Level = EducationLevel.UniversityWithoutPostGraduate,
                        LevelName = EducationLevel.UniversityWithoutPostGraduate.Humanize(),
                        Duration = 3,
                        GradingSystemId = 1
                    }
                };
            }
            else
            {
                SubTitle = Lang.Editing;
                _form.DataContext = await App.Get<TrackClient>().ByIdAsync(id);

                // Level, study system and grading system are locked when editing, so only the
                // other fields can change on an existing track.
                _levels.IsEnabled = false;
                _study_systems.IsEnabled = false;
                _grading_systems.IsEnabled = false;
            }
        });

        App.Run(_diplomats, () => App.Get<TrackClient>().Diplomas(App.Settings.Account.SchoolId));

        App.Run(_grading_systems,
            () => App.Get<GradingSystemClient>().All(e => e.SchoolId = App.Settings.Account.SchoolId));
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        await Save<TrackClient, TrackModel>(_form);
    }

    private void EducationSystem_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // A cleared selection falls back to Semester, so the hint then reads as a number of
        // semesters. Annual gives the plain duration label, and any other system is counted in
        // months.
        var duration = (StudySystem?)((ComboBox)e.Source).SelectedValue ?? StudySystem.Semester;
        HintAssist.SetHint(_durations, duration switch
        {
            StudySystem.Annual => Lang.Duration,
            StudySystem.Semester => Lang.Number_of_Semesters,
            _ => Lang.Number_of_Months
        });
    }

    private void Level_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var level = (EducationLevel?)((ComboBox)e.Source).SelectedValue ?? EducationLevel.UniversityWithoutPostGraduate;
        // Syncs the level-name box to the humanized level text. With nothing selected it uses the
        // same default level as a new track.
        _level_names.SelectedValue = level.Humanize();
    }
}
