/*
 * Lists a track's groups for schedule display, keyed by TrackId, with the track's name, cycle and
 * schedule system. The groups are full GroupModel records, each with its own Schedules collection.
 * ToString prints the base Model's members, then these in declaration order.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Branches.Tracks;

public record TrackSchedules : Model
{

    public Id TrackId { get; set; }
    public string? Name { get; set; }

    public string? Cycle { get; set; }

    public StudySystem ScheduleSystem { get; set; }

    /// <summary>
    /// Starts as an empty collection, so callers can add groups without creating one first.
    /// </summary>
    public ObservableCollection<GroupModel> GroupModels { get; set; } = new();

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("TrackSchedules");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("TrackId = ");
        builder.Append(TrackId.ToString());
        builder.Append(", Name = ");
        builder.Append(Name);
        builder.Append(", Cycle = ");
        builder.Append(Cycle);
        builder.Append(", ScheduleSystem = ");
        builder.Append(ScheduleSystem.ToString());
        builder.Append(", GroupModels = ");
        // Appends the collection's type name, not the groups.
        builder.Append(GroupModels);
        return true;
    }
}
