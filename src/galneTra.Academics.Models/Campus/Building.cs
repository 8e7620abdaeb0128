/*
 * Defines a school's building, with its number, optional name, address, availability and rooms.
 * Configure sets up the Entity Framework Core mapping so that building numbers are unique within a
 * school rather than across all schools.
 */
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Campus.Buildings;
using galneTra.Academics.ViewModels.Campus.Buildings.Forms;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.ViewModels.Campus.Rooms.Forms;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Campus;

[Auditable]
[Display(Name = "Building", Description = "A_building_is_a_physical_structure_designed_for_various_purposes__such_as_housing__working__or_storing_goods__typically_consisting_of_walls__a_roof__and_various_rooms_or_spaces_", ResourceType = typeof(R))]
public class Building : SchoolEntity<Building>, IHaveName, IHaveNumber
{
    public long? AvailabilityId { get; set; }

    public string? Name { get; set; }

    public string Number { get; set; } = null!;

    public virtual Address? Address { get; set; }

    public virtual Availability? Availability { get; set; }

    public virtual ObservableHashSet<Room> Rooms { get; set; } = new();

    public override void Configure(EntityTypeBuilder<Building> builder)
    {
        // HasIndex returns the Number index if one is already declared, or creates it, and its
        // property list is then used to remove that index, so Number alone carries no uniqueness.
        builder.Metadata.RemoveIndex(builder.HasIndex(e => e.Number).IsUnique().Metadata.Properties);

        // Uniqueness applies per school instead: two schools may each have a building numbered
        // "A", but one school may not have two.
        builder.HasIndex(e => new { e.SchoolId, e.Number }).IsUnique();

        builder.HasOne(e => e.School).WithMany().HasForeignKey(e => e.SchoolId).OnDelete(DeleteBehavior.NoAction);

        builder.HasMany(e => e.Rooms).WithOne(e => e.Building);

        builder.HasOne(e => e.Availability).WithOne().IsRequired(false);
    }
}
