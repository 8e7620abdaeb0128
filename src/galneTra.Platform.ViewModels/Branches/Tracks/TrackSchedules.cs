/*
 * Schedule for a track, tied to it by id, with a name, an optional cycle and a study system, plus
 * the groups it covers.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Groups;
using static galneTra.Platform.Models.Groups.StudySystem;

namespace galneTra.Platform.ViewModels.Branches.Tracks;

public record TrackSchedules : Model
{

    /// <summary>
    /// Track ID.
    /// </summary>
    public Id TrackId { get; set; }

    /// <summary>
    /// Дата начала и окончания расписания.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Цикл A или B. 
    /// </summary>
    public string? Cycle { get; set; }
    public StudySystem ScheduleSystem { get; set; }


    /// <summary>
    /// Gets the Groups.
    /// </summary>
    public ObservableCollection<GroupModel> GroupModels { get; set; }

    public TrackSchedules()
    {
        // Starts the group list empty so items can be added at once; Name and TrackId are not set
        // here.
        GroupModels = [];
    }
}
