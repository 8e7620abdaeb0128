/*
 * Code-behind for the study-planning page, linking a campaign picker and a discipline schedule to
 * the _lessons, _classes, _attendance and _staffs panels. The constructor queues setup on the
 * dispatcher: it gives two panels their clients, then hands App.Run a campaign query for the
 * current workspace, an action that adds each campaign to the picker, and a last action that sends
 * the first campaign's id to the campaign-aware panels. Later picks in either selector overwrite
 * those ids.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.UI.Desktop.Academics.Schools.Campus;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Academics.StudyPlans;
using galneTra.UI.Desktop.Academics.Tracks.Groups.Disciplines;
using galneTra.UI.Desktop.Platform.Staffs;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Studies;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.UI.Desktop.Workspaces.Study;

/// <summary>
/// Interaction logic for StudyPlanning.xaml
/// </summary>
public partial class StudyPlanning : Page
{
    #region Constructors

    public StudyPlanning()
    {
        InitializeComponent();
        this.TrackPageView<StudyPlanning>();

        // Fire-and-forget initialization of academics data.
        Dispatcher.InvokeAsync(async () =>
        {
            _disciplines.LoadViewModel();
            _lessons.Client = App.Get<LessonClient>();
            _attendance.Client = App.Get<AssiduityClient>();
            // A fresh empty dictionary is set so the items added below start from nothing.
            _academics.ItemsSource = new ObservableDictionary<object, string>();
            // The query is scoped by the workspace id from settings and a StartOn of the current
            // time.
            App.Run<CampaignModel>(() => App.Get<CampaignClient>().All(e =>
            {
                e.OrganizationId = App.Settings.Workspace.Id;
                e.StartOn = DateTime.Now;
            }), item =>
            {
                _academics.ItemsSource.Add(item.Id!, item.Name!);
            },

            () =>
            {
                // On an empty dictionary FirstOrDefault returns a default pair whose Key is null,
                // so no campaign id is pushed.
                var item = _academics.ItemsSource.FirstOrDefault();
                if (item.Key is not null && _lessons is not null && _classes is not null && _attendance is not null)
                {
                    _lessons.CampaignId = _classes.CampaignId = _attendance.CampaignId = (Id) item.Key;
                }
            });
        });
    }

    #endregion Constructors

    #region Methods

    private void Disciplines_OnSelectionChanged(object? sender, Shared.Extensions.EventArgs<ScheduleEvent> eventArgs)
    {
        // Events with an empty result are ignored, leaving the previous selection in place.
        if (sender is null || eventArgs.Result.IsEmpty)
        {
            return;
        }

        // The event's Group value is wrapped in a new Id for _classes, while its Id goes to the
        // four discipline-aware panels.
        _classes.GroupId = new(eventArgs.Result.Group);
        _lessons.DisciplineId = _staffs.DisciplineId = _classes.DisciplineId = _attendance.DisciplineId = eventArgs.Result.Id;
    }

    private void Academics_OnSelectionChanged(object? sender, EventArgs e)
    {
        if (sender is null)
        {
            return;
        }

        // As in the startup code, the sender is the campaign id and is cast to Id.
        _lessons.CampaignId = _classes.CampaignId = _attendance.CampaignId = (Id) sender;
    }
    #endregion Methods
}
