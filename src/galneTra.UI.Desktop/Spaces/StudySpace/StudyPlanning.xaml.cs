/*
 * Plans teaching per subject. Campaigns for the account's school are loaded into the selector, and
 * the first one becomes the campaign of the lessons, classes and attendance panes. Each subject
 * chosen in the tree sets the discipline of all four panes. Campaign and discipline reach the
 * panes through separate handlers, so each pane gets them in whichever order the user picks.
 */
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.Views.Pedagogy.Disciplines;
using galneTra.UI.Desktop.Views.Pedagogy.StudyPlans;

namespace galneTra.UI.Desktop.Spaces.StudySpace;

/// <summary>
///     Interaction logic for StudyPlanning.xaml
/// </summary>
internal partial class StudyPlanning
{
    public StudyPlanning()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

#pragma warning disable VSTHRD110
        Dispatcher.InvokeAsync<Task>(async () =>
#pragma warning restore VSTHRD110
        {
            _disciplines.LoadViewModel();
            _lessons.Client = App.Get<LessonClient>();
            _attendance.Client = App.Get<AssiduityClient>();

            // Starts empty so the per-item callback below can add campaigns one by one.
            _academics.ItemsSource = new ObservableDictionary<object, string>();

            _ = App.Run(() => App.Get<CampaignClient>()
                                    .All(item =>
                                    {
                                        // The first callback narrows the query to the signed-in
                                        // account's school, and the second sets StartOn to the
                                        // current time.
                                        item.SchoolId = App.Settings.Account.SchoolId;
                                    }, item =>
                                    {
                                        item.StartOn = DateTime.Now;
                                    }),
                                item =>
                                {
                                    _academics.ItemsSource.Add(item.Id, item.Name);
                                },
                                () =>
                                {
                                    // Picks the first campaign added, which becomes the default
                                    // for the panes.
                                    var item = _academics.ItemsSource.FirstOrDefault();

                                    // A default pair has a null key when no campaign was added,
                                    // leaving the panes without a campaign.
                                    if (item.Key == null) return;

                                    _lessons.CampaignId  = _classes.CampaignId  = _attendance.CampaignId = (Id) item.Key;
                                });
        });
    }

    private void Disciplines_OnSelectionChanged(object sender, EventArgs<ScheduleEvent> eventArgs)
    {
        // Empty events are ignored, so a cleared tree selection leaves the panes on their previous
        // discipline.
        if (sender == null || eventArgs.Result.IsEmpty) return;

        // Only the classes pane is told the group of the chosen event.
        _classes.GroupId = new Id(eventArgs.Result.Group);
        _lessons.DisciplineId = _staffs.DisciplineId = _classes.DisciplineId = _attendance.DisciplineId = eventArgs.Result.Id;
    }

    private void Academics_OnSelectionChanged(object sender, EventArgs e)
    {
        if (sender == null)
            return;

        // The staffs pane has no campaign, so it is left out here, unlike in the discipline
        // handler.
        _lessons.CampaignId = _classes.CampaignId = _attendance.CampaignId = (Id) sender;
    }
}
