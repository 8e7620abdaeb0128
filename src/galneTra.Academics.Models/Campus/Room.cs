/*
 * Defines a room inside a building, with a seat capacity, an optional availability and the
 * activities held there, and configures how Entity Framework Core loads and links it.
 */
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Campus;

[Auditable]
[Display(Name = "Room", Description = "A_room_is_a_distinct_enclosed_space_within_a_building__typically_used_for_specific_purposes_such_as_living__working__or_studying_", ResourceType = typeof(R))]
public class Room : RootEntity<Room>, IHaveName
{
    public long? AvailabilityId { get; set; }

    public string? Name { get; set; }

    public long BuildingId { get; set; }

    public int Capacity { get; set; }

    public virtual Availability? Availability { get; set; }

    public virtual Building Building { get; set; } = null!;

    public virtual ObservableHashSet<Activity> Activities { get; set; } = new();

    public override void Configure(EntityTypeBuilder<Room> builder)
    {
        // AutoInclude makes every room query load Availability and Building without an explicit
        // Include, unless the query calls IgnoreAutoIncludes.
        builder.Navigation(e => e.Availability).AutoInclude();
        builder.Navigation(e => e.Building).AutoInclude();

        builder.HasOne(e => e.Availability).WithOne();

        // Both sides list each other, so EF Core models this as many-to-many through a join table,
        // and one activity can use several rooms.
        builder.HasMany(e => e.Activities).WithMany(e => e.Rooms);
    }
}
