/*
 * Provides a desktop form for creating or editing a track. The constructor sets the page titles,
 * then picks a mode from the id. An empty id gets a new model filled with defaults. Any other id
 * gets the stored track, and three education-system boxes are locked. Diploma and grading-system
 * lists for the workspace school load alongside. Selection handlers keep the duration hint and
 * level name in step with the chosen values.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using Humanizer;
using MaterialDesignThemes.Wpf;
using galneTra.App.Sdk.Branches;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Branches.EducationSystems;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Branches.Tracks.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Enums;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Academics.Tracks;

/// <summary>
/// Interaction logic for AddTrack.xaml
/// </summary>
public partial class AddTrack : FormBase<AddTrack, TrackClient, TrackModel, TrackCreateForm, TrackUpdateForm>
{
    public AddTrack(Id id = default, string message = null)
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        Title = R.Track;
        SubTitle = message;
        Description = R.Track_Description;

        App.Run(async () =>
        {
            // A default id means creation: the new track takes the workspace school and defaults
            // to per-class study, bachelors level, duration 3 and grading system 1.
            if (id.IsEmpty)
            {
                _form.DataContext = new TrackModel
                {
                    SchoolId = App.Settings.Workspace.SchoolId,
                    EducationSystem = new EducationSystemModel
                    {
                        StudySystem = StudySystem.PerClass,
                        Level = EducationLevel.Bachelors,
                        LevelName = EducationLevel.Bachelors.Humanize(),
                        Duration = 3,
                        GradingSystemId = 1
                    }
                };
            }
            else
            {
                SubTitle = Lang.Editing;

                var model = await App.Get<TrackClient>().ByIdAsync(id);

                // The fetched level can be null; ??= fills in Bachelors only then, so the level
                // box and name get a value.
                model.EducationSystem.Level ??= EducationLevel.Bachelors;

                _form.DataContext = model.Reset();

                // After creation, level, study system and grading system can no longer be changed
                // from this form.
                _levels.IsEnabled = false;
                _study_systems.IsEnabled = false;
                _grading_systems.IsEnabled = false;
            }
        });

        // Diplomas and grading systems are both requested for the current workspace school, each
        // handed to App.Run with its target control.
        App.Run(_diplomats, () => App.Get<TrackClient>().Diplomas(App.Settings.Workspace.SchoolId));

        App.Run(_grading_systems, () => App.Get<GradingSystemClient>().All(e =>
            e.SchoolId = App.Settings.Workspace.SchoolId
        ));
    }

    /// <summary>
    /// The command's execution saves the bound form through the base Save.
    /// </summary>
    protected override async void Executed(object sender, ExecutedRoutedEventArgs e) =>
        await Save(_form);

    /// <summary>
    /// A cleared box counts as PerModule, giving the semesters hint; any value besides PerClass and
    /// PerModule gets the months hint.
    /// </summary>
    private void EducationSystem_OnSelectionChanged(object sender, SelectionChangedEventArgs e) =>
        HintAssist.SetHint(_durations, ((StudySystem?)((ComboBox)e.Source).SelectedValue ?? StudySystem.PerModule) switch
        {
            StudySystem.PerClass => R.Duration,
            StudySystem.PerModule => R.Number_of_Semesters,
            _ => R.Number_of_Months
        });

    /// <summary>
    /// A null level falls back to Bachelors, so the name box gets the humanized Bachelors text.
    /// </summary>
    private void Level_OnSelectionChanged(object sender, SelectionChangedEventArgs e) =>
        _level_names.SelectedValue = ((EducationLevel?)((ComboBox)e.Source).SelectedValue ?? EducationLevel.Bachelors).Humanize();
}
