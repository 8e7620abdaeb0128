/*
 * Lists one student's courses, fetched by student id. Setting StudentId starts the fetch after a
 * half-second pause, and an empty id is filtered out of the trigger. While the id is empty, the
 * guard stream sets UxState to Check and yields false.
 */
using galneTra.App.Sdk.Studies;
using galneTra.Platform;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Studies.Courses;
using ReactiveUI;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.ViewModels;

public class StudentDisciplinesViewModel : ReactiveListView<CourseModel>, IViewModel, IRefresh
{
    private string? _searchText;
    private Id _studentId;

    public StudentDisciplinesViewModel(DisciplineClient client)
    {
        Title = Lang.Courses;

        // The delegate reads _studentId when the command runs, not when it is built, so every
        // fetch uses the latest id.
        Command = Of(() => client.ByStudent(_studentId),
            this.WhenAnyValue(e => e.StudentId)
                .Select(e =>
                {
                    if (e != Id.Empty) return true;
                    UxState = UxState.Check;
                    return false;
                })
        );

        this.WhenAnyValue(e => e.StudentId)
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Where(g => g != Id.Empty)
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    public string? SearchText
    {
        get => _searchText;
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }

    public Id StudentId
    {
        get => _studentId;
        set => this.RaiseAndSetIfChanged(ref _studentId, value);
    }
}
