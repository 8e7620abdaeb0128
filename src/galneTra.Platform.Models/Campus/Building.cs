/*
 * Models an audited campus building within a school, with its rooms, an address and an optional
 * availability. Configure replaces any global uniqueness on Number with uniqueness per school. It
 * also links rooms back to the building through Room.Building.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Campus;

[Auditable]
public class Building : SchoolEntity<Building>, IHaveName, IHaveNumber
{
    #region attributes

    public long? AvailabilityId { get; set; }

    public string Name { get; set; }

    public string Number { get; set; }

    #endregion

    #region components

    public virtual ICollection<Room> Rooms { get; set; } = new HashSet<Room>();

    public virtual Address Address { get; set; }

    public virtual Availability Availability { get; set; }

    #endregion

    #region setting

    public override void Configure(EntityTypeBuilder<Building> builder)
    {
        // Declares the single-column unique index on Number, then removes an index over those same
        // properties. Afterwards Number alone is not unique, and this holds whether or not that
        // index was already set up elsewhere.
        builder.Metadata.RemoveIndex(builder.HasIndex(e => e.Number)
                                            .IsUnique()
                                            .Metadata.Properties);
        // Two schools may each have building "B1", but one school cannot have it twice; SchoolId
        // comes from SchoolEntity.
        builder.HasIndex(e => new
                              {
                                  e.SchoolId,
                                  e.Number
                              })
               .IsUnique();
        // Room.BuildingId is a non-nullable long, so every room must belong to a building.
        builder.HasMany(e => e.Rooms)
               .WithOne(e => e.Building);
        // Optional one-to-one with no inverse navigation on Availability.
        builder.HasOne(e => e.Availability)
               .WithOne()
               .IsRequired(false);
    }

    #endregion
}
