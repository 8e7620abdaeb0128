/*
 * Describes a group for display by extending the group creation form with a full name, level name,
 * counts, the owning track and schedule events. FullName joins the group's Name with the track's
 * Number. ToString chains through PrintMembers, so the form's members print before these.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.ViewModels.Branches.Groups;

public record GroupModel : GroupCreateForm, IHaveFullName, IHaveName
{
    /// <summary>
    /// Null parts concatenate as empty text, so a group named "A" with no Track gives "A " with a
    /// trailing space.
    /// </summary>
    public string FullName => Name + " " + Track?.Number;

    public string? LevelName { get; set; }

    public int StudentsCount { get; set; }

    public int DisciplinesCount { get; set; }

    public int TeachersCount { get; set; }

    public TrackModel? Track { get; set; }

    public ObservableCollection<ScheduleEvent> Schedules { get; set; } = new();

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("GroupModel");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Always returns true, so a derived record knows to put ", " before its own members.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("FullName = ");
        builder.Append(FullName);
        builder.Append(", LevelName = ");
        builder.Append(LevelName);
        builder.Append(", StudentsCount = ");
        builder.Append(StudentsCount.ToString());
        builder.Append(", DisciplinesCount = ");
        builder.Append(DisciplinesCount.ToString());
        builder.Append(", TeachersCount = ");
        builder.Append(TeachersCount.ToString());
        builder.Append(", Track = ");
        builder.Append((object?)Track);
        builder.Append(", Schedules = ");
        // Appends the collection's ToString, which gives its type name and not the schedule
        // events.
        builder.Append(Schedules);
        return true;
    }
}
