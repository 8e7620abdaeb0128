/*
 * Lists lessons for one discipline in one campaign and tracks whether a new lesson may be added.
 * Changes to DisciplineId or CampaignId are throttled into Command, whose callback recomputes
 * CanAdd and sets the missing-discipline message.
 */
namespace galneTra.UI.Desktop.ViewModels;

using App.Sdk.Studies;
using Platform.Geo.Standard;
using Platform.Models.Shared.Enums;
using Platform.Standard.Models.Indentifier;
using Platform.ViewModels.Studies.Lessons;
using ReactiveListView = Platform.WPF.Shared.ViewModels.ReactiveListView<LessonModel>;

public class LessonsViewModel : ReactiveListView
{
    private Id _campaignId;
    private Id _disciplineId;
    private bool _canAdd;

    public LessonsViewModel(LessonClient client)
    {
        Title               = Lang.Lessons;
        TitleText           = Lang.No_Lesson_Yet_;
        DescriptionText     = Lang.Once_you_register_Lessons_you_ll_see_them_here_;
        ActionText          = Lang.New_Lesson;
        // Starts in the error state so the guidance shows before any discipline or campaign is
        // chosen.
        UxState             = UxState.Error;

        Command = Of(() => client.Query(_disciplineId, _campaignId), this.WhenAnyValue(e => e.DisciplineId, e => e.CampaignId).Select(e =>
        {
            if (!e.Item1.IsEmpty && !e.Item2.IsEmpty)
            {
                return true;
            }

            UxState = UxState.Error;

            return false;
        }), null, () =>
        {
            // CanAdd needs both ids and the Create permission for lessons. Example: a set
            // discipline with an empty campaign gives false but returns without error text. Only
            // an empty discipline sets the prompt to select one.
            CanAdd = !_disciplineId.IsEmpty && !_campaignId.IsEmpty && App.Has<LessonModel>(Platform.Standard.Models.Processing.EntityAction.Create);
            
            if (CanAdd || !_disciplineId.IsEmpty)
            {
                return;
            }
            
            UxState   = UxState.Error;
            ErrorText = Lang.Please_select_a_discipline;
        });
        
        // With no Where filter here, empty ids also reach the command, and the predicate then sets
        // the error state.
        this.WhenAnyValue(e => e.DisciplineId, e => e.CampaignId).Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler).DistinctUntilChanged().Select(_ => Unit.Default).InvokeCommand(Command!);
    }

    public Id DisciplineId
    {
        get => _disciplineId;
        set => this.RaiseAndSetIfChanged(ref _disciplineId, value);
    }

    public Id CampaignId
    {
        get => _campaignId;
        set => this.RaiseAndSetIfChanged(ref _campaignId, value);
    }

    public bool CanAdd
    {
        get => _canAdd;
        set => this.RaiseAndSetIfChanged(ref _canAdd, value);
    }
}
