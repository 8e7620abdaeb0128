/*
 * Lists the courses of one student, fetched from DisciplineClient by student id. The command is
 * built in the constructor, reruns when StudentId settles on a new value for half a second, and
 * reports false while the id is default, putting the view into the no-match state.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using ReactiveUI;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class StudentDisciplinesViewModel : ReactiveListView<CourseModel, CourseClient>, IViewModel, IRefresh
{
    private Id _studentId;
    private string? _searchText;
    public StudentDisciplinesViewModel(DisciplineClient client)
    {
        // The query reads _studentId when the command executes, so it always uses the latest id
        // rather than the one at construction.
        Title = R.Courses; Command = Of(() => client.ByStudent(_studentId), this.WhenAnyValue(e => e.StudentId).Select(e => { if (e != default) return true; UxState = UxState.NoneMatched; return false; }));
        // The boolean from the first Select is replaced by Unit, so an empty id still reaches the
        // command; the condition passed to Of decides whether it runs.
        Command.InvokeCommand(this.WhenAnyValue(e => e.StudentId).Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler).DistinctUntilChanged().Select(g => g != Id.Empty).Select(_ => Unit.Default));
    }
    public string? SearchText { get => _searchText; set => this.RaiseAndSetIfChanged(ref _searchText, value); }
    public Id StudentId { get => _studentId; set => this.RaiseAndSetIfChanged(ref _studentId, value); }
}
