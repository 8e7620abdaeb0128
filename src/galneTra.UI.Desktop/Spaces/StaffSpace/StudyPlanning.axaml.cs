/*
 * Lesson planning for a discipline in an academic year. After construction, the dispatcher gives
 * the lessons view and the discipline-attendance view their clients and staff id, and fills the
 * year selector with the school's campaigns. Selecting a discipline and selecting a year each
 * write the same id to both views, so lessons and attendance always show the same discipline and
 * campaign. The title is then set from the discipline's name.
 */
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Studies.Disciplines;
using galneTra.Platform.WPF.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Spaces.AdminSpace;
using galneTra.UI.Desktop.Spaces.StudentSpace;
using galneTra.UI.Desktop.Views.Pedagogy.Studies;
using Humanizer;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.Views.Pedagogy.Assessments;
using galneTra.UI.Desktop.Views.Pedagogy.Assessments.Grading;
using Xceed.Wpf.Toolkit;

namespace galneTra.UI.Desktop.Spaces.StaffSpace;

/// <summary>
///     Interaction logic for StudyPlanning.xaml
/// </summary>
internal partial class StudyPlanning
{
    public StudyPlanning(Id staffId)
    {
        InitializeComponent();

        Tracky.TrackPageView(target: this);

        // Deferred so the async client calls run after the constructor returns; the staff id
        // reaches only the attendance view.
        Dispatcher.InvokeAsync(async () =>
        {
            _disciplines.LoadViewModel();
            
            _discipline_attendance.Client = App.Get<AssiduityClient>();
            _discipline_attendance.StaffId = staffId;

            _lessons.Client = App.Get<LessonClient>();
            
            // Campaigns are queried with two callbacks, one setting SchoolId from the account and
            // one setting StartOn to the current time, then keyed by Id and shown by Name in the
            // selector.
            _academics.ItemsSource = (await App.Get<CampaignClient>()
                .All(e =>
                {
                    e.SchoolId   = App.Settings.Account.SchoolId;
                },
                    e => e.StartOn = DateTime.Now)
                .ToListAsync()).ToObservableDictionary<CampaignModel, object, string>(
                    keySelector: a => a.Id,
                    valueSelector: a => a.Name);
        });
    }

    private async void _SUBJECTS_OnDisciplineSelectionChanged(object? sender, 
        galneTra.UI.Desktop.Extensions.EventArgs<galneTra.Platform.Models.Schedules.ScheduleEvent> eventArgs)
    {
        if (sender is null || eventArgs.Result.IsEmpty) return;

        // Both ids are set before the discipline lookup, so the views switch even when the lookup
        // finds nothing and the title is left unchanged.
        _lessons.DisciplineId = _discipline_attendance.DisciplineId = eventArgs.Result.Id;
        
        if(await App.Get<DisciplineClient>().ByIdAsync(eventArgs.Result.Id) is not {} e) return;

        // Pascalize joins words into one capitalised run, so a name such as "applied physics"
        // becomes "AppliedPhysics" before it is put in the format string's {0} slot.
        _title_text.Text = string.Format(
            Lang.StudyPlanning_Attendance__0_,
            e.Name.Pascalize());
    }

    private void _ACADEMICS_OnOnSelectionChanged(object sender, EventArgs e)
    {
        if (sender is null) return;

        // The sender is the selected campaign key, cast straight to Id and given to both views in
        // one chained assignment.
        _lessons.CampaignId = _discipline_attendance.CampaignId = (Id)sender;
    }
}
