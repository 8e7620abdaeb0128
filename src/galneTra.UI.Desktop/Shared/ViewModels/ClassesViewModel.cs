/*
 * Lists classes for a discipline and campaign, optionally narrowed by GroupId, and works out
 * whether a new one can be added. Changes to DisciplineId or CampaignId, once settled for 500 ms,
 * run Command. The gate passed to Of needs both ids. The final callback sets CanAdd and, when no
 * discipline is chosen, asks the user to pick one.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Classes;
using galneTra.Academics.ViewModels.Studies.Lessons;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class ClassesViewModel : ReactiveListView<ClassModel, ClassClient>
{
    private Id _campaignId;
    private Id _disciplineId;
    private Id _groupId;
    private bool _canAdd;

    public ClassesViewModel()
    {
        Title = R.Hours_Rate;
        TitleText = R.No_Time_Load_Yet;
        LeftActionText = R.Add_a_Time_Load;

        // GroupId feeds the query but not the gate or the trigger, so changing only GroupId does
        // not reload the list until one of the other ids changes.
        Command = Of(() => App.Get<ClassClient>().Query(e => e.GroupId = _groupId,
            e => e.DisciplineId = _disciplineId, e => e.CampaignId = _campaignId),
            this.WhenAnyValue(e => e.DisciplineId, e => e.CampaignId).Select(e =>
            {
                if (!e.Item1.IsEmpty && !e.Item2.IsEmpty)
                    return true;
                UxState = UxState.Unavailable;
                return false;
            }),
            null,
            () =>
            {
                // CanAdd needs both ids plus App.Has<LessonModel>(EntityAction.Added), so a
                // missing campaign alone hides adding.
                CanAdd = !_disciplineId.IsEmpty && !_campaignId.IsEmpty &&
                    App.Has<LessonModel>(EntityAction.Added);

                // With a discipline but no campaign this returns without touching UxState or
                // ErrorText, leaving the Unavailable set by the gate and the previous message. The
                // prompt to select a discipline appears only when DisciplineId is empty.
                if (CanAdd || !_disciplineId.IsEmpty)
                    return;
                UxState = UxState.Unavailable;
                ErrorText = R.Please_select_a_discipline;
            });

        // Throttle runs before DistinctUntilChanged, so rapid edits that end on the pair already
        // loaded cause no second query.
        this.WhenAnyValue(e => e.DisciplineId, e => e.CampaignId)
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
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
    public Id GroupId
    {
        get => _groupId;
        set => this.RaiseAndSetIfChanged(ref _groupId, value);
    }

    public bool CanAdd
    {
        get => _canAdd;
        set => this.RaiseAndSetIfChanged(ref _canAdd, value);
    }
}
