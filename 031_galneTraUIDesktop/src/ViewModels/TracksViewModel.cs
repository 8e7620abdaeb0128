/*
 * Lists the school's study tracks for display. Each fetched track becomes a TrackGroupsModel that
 * goes through MapPrivileges. It takes its name, and its level and study system from the education
 * system, and starts with an empty Groups collection. A school id must be set, or the view goes to
 * Check.
 */
using galneTra.App.Sdk.Branches;
using galneTra.Platform;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Branches.Tracks;
using System.Collections.ObjectModel;
using ReactiveUI;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.ViewModels;

public class TracksViewModel : ReactiveListView<TrackGroupsModel, TrackModel>
{
    private string? _searchText;

    public TracksViewModel()
    {
        Title = Lang.Tracks;
        TitleText = Lang.No_Track_Yet;
        DescriptionText = string.Format(Lang.One_you_add_tracks_you_will_see_them_here_, Environment.NewLine);
        ActionText = Lang.New_Track;

        Command = Of(() => App.Get<TrackClient>().Query(App.Settings.Account.SchoolId),
            item => this.MapPrivileges<TrackModel, TrackGroupsModel>(new TrackGroupsModel
            {
                Id = item.Id,
                Name = item.Name,
                Level = item.EducationSystem.LevelName,
                StudySystem = item.EducationSystem.StudySystem,
                Groups = new ObservableCollection<Platform.ViewModels.Branches.Groups.GroupModel>()
            })
            , this.WhenAnyValue(e => e.SearchText).Select((_) =>
            {
                if (App.Settings.Account.SchoolId != Id.Empty)
                    return true;
                UxState = UxState.Check;
                return false;
            })
        );

        // After the half-second throttle, repeats of the same text are dropped and empty text
        // never triggers, so clearing the search box does not refetch.
        this.WhenAnyValue(e => e.SearchText)
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler).DistinctUntilChanged()
            .Where(e => !e.IsEmpty())
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    public string? SearchText
    {
        get => _searchText;
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }
}
