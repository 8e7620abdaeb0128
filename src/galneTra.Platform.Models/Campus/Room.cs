/*
 * Models an audited room inside a building, with a capacity and an optional availability. It links
 * to scheduled activities through a many-to-many relation. Every room query loads its availability
 * and building. Building does not auto-include its rooms, so auto-loading does not go round in a
 * loop.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Campus;

[Auditable]
public class Room : RootEntity<Room>, IHaveName
{
    #region attributes

    public long? AvailabilityId { get; set; }

    public string Name { get; set; }

    public long BuildingId { get; set; }

    public int Capacity { get; set; }

    #endregion

    #region components

    public virtual ICollection<Activity> Activities { get; set; } = new HashSet<Activity>();
    
    public virtual Availability Availability { get; set; }

    public virtual Building Building { get; set; }

    #endregion

    #region setting

    public override void Configure(EntityTypeBuilder<Room> builder)
    {
        // Auto-inclusion applies to every query, including ones that only need the room name,
        // unless the query calls IgnoreAutoIncludes.
        builder.Navigation(e => e.Availability)
               .AutoInclude(true);
        builder.Navigation(e => e.Building)
               .AutoInclude(true);
        // One-to-one with no inverse navigation on Availability.
        builder.HasOne(e => e.Availability)
               .WithOne();
        // Many-to-many paired with Activity.Rooms through a join table that EF manages; activities
        // are not auto-included.
        builder.HasMany(e => e.Activities)
               .WithMany(e => e.Rooms);
    }

    #endregion
}
