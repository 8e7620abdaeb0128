/*
 * Loads the students of the current school, optionally limited to a group, and sets the
 * empty-state texts shown when nothing comes back. The single command reruns after search text
 * pauses for 200 ms, when a non-null group changes, and once at startup through the dispatcher.
 * Each received student switches UxState back to Idle.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Threading;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Shared.Enums;
using ReactiveUI;
using System.Reactive.Disposables;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public sealed class StudentsViewModel : ReactiveListView<StudentModel, StudentClient>
{
    private GroupModel? _group;
    private string? _searchText;
    public StudentsViewModel()
    {
        Title = R.Students; LeftActionText = R.Import_From_Excel; RightActionText = R.New_Student;
        UxState = UxState.Loading;
        // The not-enrolled group id passes true as the first query argument and a null GroupId;
        // any other group passes null and its id. On completion, NoneMatched with a search term
        // shows the no-results texts and hides both actions, otherwise the default texts and
        // actions return.
        Command = Of(() => App.Get<StudentClient>().Query(Group?.Id == GroupSelector.NotEnrolledId ? true : null, e => e.SchoolId = App.Settings.Workspace.SchoolId, e => e.Search = SearchText, e => e.GroupId = Group?.Id == GroupSelector.NotEnrolledId ? null : Group?.Id), (StudentModel item) => { UxState = UxState.Idle; return MapPrivileges(item); }, null, () => { if (UxState == UxState.NoneMatched && !SearchText.IsEmpty()) { TitleText = R.No_students_found; DescriptionText = R.Try_to_search_with_a_different_keyword_; LeftActionText = RightActionText = string.Empty; } else { TitleText = R.No_Students_Yet__; DescriptionText = string.Format(R.Once_you_register_students__0_you_ll_see_them_here_, Environment.NewLine); LeftActionText = R.Import_From_Excel; RightActionText = R.New_Student; } });
        // Skip(1) drops the value WhenAnyValue emits on subscription, so construction fires no
        // search; the first load comes from the dispatcher call below.
        Command.InvokeCommand(this.WhenAnyValue(e => e.SearchText).Throttle(TimeSpan.FromMilliseconds(200), RxSchedulers.MainThreadScheduler).DistinctUntilChanged().Skip(1).Select(_ => Unit.Default));
        Command.InvokeCommand(this.WhenAnyValue(e => e.Group).Where(e => e != null).DistinctUntilChanged().Skip(1).Select(_ => Unit.Default));
        // Queued at Background priority so the first load runs after the constructor returns and
        // after higher-priority dispatcher work; the subscription is disposed with _subscribes.
        Dispatcher.CurrentDispatcher.InvokeAsync(() => Command.Execute().Subscribe().DisposeWith(_subscribes), DispatcherPriority.Background);
    }
    public string? SearchText { get => _searchText; set => this.RaiseAndSetIfChanged(ref _searchText, value); }
    /// <summary>
    /// Read from workspace settings on each access; false when the workspace or its settings are
    /// null.
    /// </summary>
    public bool IsEmailConfigured => App.Settings.Workspace?.Settings?.IsEmailEnabled ?? false;
    public GroupModel? Group { get => _group; set => this.RaiseAndSetIfChanged(ref _group, value); }
}
