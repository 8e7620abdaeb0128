/*
 * Lists the lessons for a chosen discipline in a chosen campaign and decides whether a new lesson
 * may be added. The view starts in the empty state. A guard over both ids gates the query, and
 * throttled changes of DisciplineId and CampaignId trigger it. A completion callback sets CanAdd
 * from both ids and the lesson write permission.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Lessons;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class LessonsViewModel : ReactiveListView<LessonModel, LessonClient>
{
    public LessonsViewModel(LessonClient client)
    {
        Title = R.Lessons;

        TitleText = R.No_Lesson_Yet_;
        DescriptionText = R.Once_you_register_Lessons_you_ll_see_them_here_;
        LeftActionText = R.New_Lesson;
        // Starting in the empty state gives the view a defined state before any query has run.
        UxState = UxState.Empty;

        Command = Of(() => client.Query(e => { e.DisciplineId = _disciplineId; }, e => { e.CampaignId = _campaignId; }),
                this.WhenAnyValue(e => e.DisciplineId, e => e.CampaignId)
                    .Select(e =>
                    {
                        // IsEmpty() is the extension called on the nullable ids. If either id is
                        // empty, the guard sets the empty state and returns false.
                        if (!e.Item1.IsEmpty() && !e.Item2.IsEmpty())
                            return true;

                        UxState = UxState.Empty;
                        return false;
                    }),
                null, () =>
                {
                    // Example: both ids set but no write permission for lessons gives CanAdd
                    // false, yet no error text, because the prompt below appears only when the
                    // discipline itself is missing.
                    CanAdd = !_disciplineId.IsEmpty() && !_campaignId.IsEmpty() && App.Has<LessonModel>(EntityAction.Write);

                    if (!CanAdd && _disciplineId.IsEmpty())
                    {
                        UxState = UxState.Empty;
                        ErrorText = R.Please_select_a_discipline;
                    }
                });

        Command.InvokeCommand(this.WhenAnyValue(e => e.DisciplineId, e => e.CampaignId)
            .Throttle(TimeSpan.FromMilliseconds(500), ReactiveUI.RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default));
    }

    private Id? _disciplineId;
    public Id? DisciplineId
    {
        get => _disciplineId;
        set => this.RaiseAndSetIfChanged(ref _disciplineId, value);

    }
    private Id? _campaignId;
    public Id? CampaignId
    {
        get => _campaignId;
        set => this.RaiseAndSetIfChanged(ref _campaignId, value);
    }

    private bool _canAdd;
    public bool CanAdd
    {
        get => _canAdd;
        set => this.RaiseAndSetIfChanged(ref _canAdd, value);

    }
}
