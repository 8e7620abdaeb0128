/*
 * Display model for a group: it extends the creation form with student, subject and teacher
 * counts, its track and its schedule events, and builds a full name for display.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Branches.Groups.Forms;
using galneTra.Platform.ViewModels.Branches.Tracks;

namespace galneTra.Platform.ViewModels.Branches.Groups;

public record GroupModel : CreateGroupForm, IHaveFullName
{

    /// <summary>
    /// Joins Name and the track number with a space; with no track the number part is empty, so
    /// Name "A" gives "A " with a trailing space.
    /// </summary>
    public string FullName => $"{Name} {Track?.Number}";
    /// <summary>
    /// Количество студентов в группе.
    /// </summary>
    public int StudentsCount { get; set; }
    /// <summary>
    /// Количество дисциплин.
    /// </summary>
    public int DisciplinesCount { get; set; }
    /// <summary>
    /// Количество учителей.
    /// </summary>
    public int TeachersCount { get; set; }
    /// <summary>
    /// Track.
    /// </summary>
    public TrackModel? Track { get; set; }
    /// <summary>
    /// Расписание группы.
    /// </summary>
    public ObservableCollection<ScheduleEvent> Schedules { get; set; }

    public GroupModel()
    {
        Schedules = [];
    }
}
