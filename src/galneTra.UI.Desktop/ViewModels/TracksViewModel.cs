/*
 * Lists the school's study tracks for display. Each fetched track becomes a TrackGroupsModel with its name and
 * education system and an empty Groups collection. A school id must be set, or the view goes to Check.
 * (From the older generation, joined to the current one's list base, settings and models.)
 */
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Branches;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using System.Collections.ObjectModel;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class TracksViewModel : ReactiveListView<TrackGroupsModel, TrackModel, TrackClient>
{
    private string? _searchText;

    public TracksViewModel()
    {
        Title = R.Tracks;
        TitleText = R.No_Track_Yet;
        DescriptionText = string.Format(R.One_you_add_tracks_you_will_see_them_here_, Environment.NewLine);
        LeftActionText = R.New_Track;

        Command = Of(() => App.Get<TrackClient>().Query(e => e.SchoolId = App.Settings.Workspace.SchoolId),
            item => new TrackGroupsModel
            {
                Id = item.Id,
                Name = item.Name,
                EducationSystem = item.EducationSystem,
                Groups = new ObservableCollection<galneTra.Academics.ViewModels.Branches.Groups.GroupModel>()
            }
            , this.WhenAnyValue(e => e.SearchText).Select((_) =>
            {
                if (App.Settings.Workspace.SchoolId != Id.Empty)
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
