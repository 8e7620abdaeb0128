/*
 * Lists the courses of one class group, reloading once GroupId settles on a non-empty value and
 * showing the error state while no group is chosen.
 */
namespace galneTra.UI.Desktop.ViewModels;

using App.Sdk.Studies;
using Humanizer;
using Platform.Geo.Standard;
using Platform.Models.Shared.Enums;
using Platform.Standard.Models.Indentifier;
using Platform.ViewModels.Studies.Courses;
using Platform.ViewModels.Studies.Disciplines;
using ReactiveListView = Platform.WPF.Shared.ViewModels.ReactiveListView<CourseModel, DisciplineModel>;

public class GroupDisciplinesViewModel : ReactiveListView
{
    private Id _groupId;
    private string? _searchText;

    public GroupDisciplinesViewModel(CourseClient client)
    {
        Title     = Lang.Courses;
        ActionText = Lang.Add_a_discipline;

        DescriptionText =
            string.Format(Lang.When_you_add__0__they_will_show_up_here, Lang.Discipline.Pluralize().ToLower());

        // Query receives the GroupId property as it is when the command runs. The predicate also
        // sets UxState to Error for an empty group, besides returning false.
        Command = Of(() => client.Query(GroupId), this.WhenAnyValue(e => e.GroupId).Select(e =>
        {
            if (!e.IsEmpty)
            {
                return true;
            }

            UxState = UxState.Error;

            return false;
        }));

        // After the 500 ms throttle and duplicate skip, an empty group only sets the error state
        // and is then dropped by Where, so the query never runs without a group.
        this.WhenAnyValue(e => e.GroupId).Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler).DistinctUntilChanged().Do(l =>
        {
            if (l == Id.Empty)
            {
                UxState = UxState.Error;
            }
        }).Where(g => g != Id.Empty).Select(_ => Unit.Default).InvokeCommand(Command!);
    }

    public string? SearchText
    {
        get => _searchText;
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }

    public Id GroupId
    {
        get => _groupId;
        set => this.RaiseAndSetIfChanged(ref _groupId, value);
    }
}
