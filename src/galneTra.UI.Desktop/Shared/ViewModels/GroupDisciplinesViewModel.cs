/*
 * Loads the disciplines that belong to one group and keeps the list's empty state in step with the
 * selected group. The constructor passes three things to Of: a query that reads the group id when
 * it runs, a guard that yields true only for a non-empty id, and a throttled stream of GroupId
 * changes that triggers the command.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using Humanizer;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class GroupDisciplinesViewModel : ReactiveListView<CourseModel, DisciplineModel, DisciplineClient>
{  
    public GroupDisciplinesViewModel(CourseClient client)
    {
        Title = R.Courses;
        LeftActionText = R.Add_a_discipline;
        DescriptionText = string.Format(R.When_you_add__0__they_will_show_up_here, R.Discipline.Pluralize().ToLower());

        // The lambda reads the _groupId field at query time, not at construction, so each run
        // sends the GroupId current at that moment.
        Command = Of(() => client.Query(false, false, false, e => { e.GroupId = _groupId; }),
              this.WhenAnyValue(e => e.GroupId).Select(e =>
              {
                  if (!e.IsEmpty)
                      return true;

                  // The guard has a side effect: an empty id also switches the view to its empty
                  // state before it returns false.
                  UxState = UxState.Empty;
                  return false;
              }),
              null, null);

        // Throttle waits for 500 ms of quiet on the main-thread scheduler, so ids set at 0 ms and
        // at 300 ms give one emission at 800 ms carrying the second id. DistinctUntilChanged then
        // drops an id equal to the last one emitted.
        Command.InvokeCommand(this.WhenAnyValue(e => e.GroupId)
                     .Throttle(TimeSpan.FromMilliseconds(500), ReactiveUI.RxSchedulers.MainThreadScheduler)
                     .DistinctUntilChanged()
                     .Do(l =>
                     {
                         if (l == galneTra.Platform.Standard.Models.Identifier.Id.Empty)
                             UxState = UxState.Empty;
                     }).Select(g => g != galneTra.Platform.Standard.Models.Identifier.Id.Empty)
                     .Select(_ => Unit.Default));
    }
    public string? SearchText
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    private Id _groupId;
    public Id GroupId
    {
        get => _groupId;
        set => this.RaiseAndSetIfChanged(ref _groupId, value);
    }
}
