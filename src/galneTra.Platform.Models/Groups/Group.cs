/*
 * Models a class group within a track: capacity, level, credits, entrance ages and admission
 * flags, plus its enrollments, billing plans, courses, activities, admissions, entrance rules and
 * identity groups. A group may point to a preview group. Configure makes Number unique within a
 * track, wires each collection to its Group navigation and auto-includes the track, which in turn
 * brings in its education system, grading system and scales.
 */
using galneTra.Platform.Models.Admissions;
using galneTra.Platform.Models.Admissions.Enums;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Groups;

[Auditable]
public class Group : RootEntity<Group>,
    IHaveTrack, IHaveTrack<long>,
    IHaveName,
    IHaveFullName, 
    IHaveNumber,
    IHaveIdentityGroups
{
    public long TrackId { get; set; }
    public long? SectionId { get; set; }
    public long? PreviewGroupId { get; set; }
    public string? Name { get; set; }
    public string? Number { get; set; }
    /// <summary>
    /// Joins Name and the track's Number with a space. Name "A" in track "T1" gives "A T1", and a
    /// track that is not loaded leaves "A " with a trailing space.
    /// </summary>
    public string? FullName => Name + ' ' + Track?.Number;
    public int Capacity { get; set; }
    public int Level { get; set; }
    public string? Description { get; set; }
    public int Credit { get; set; }
    public int RequiredCredit { get; set; }
    public Requirement Requirement { get; set; }
    public bool IsAdmissionRequired { get; set; }
    public bool IsOpenForAdmission { get; set; }
    public int MinEntranceAge { get; set; }
    public int MaxEntranceAge { get; set; }

    public virtual Track Track { get; set; } = default!;
    public virtual Group? PreviewGroup { get; set; } 
    public virtual Section? Section { get; set; } = default!;
    public virtual Availability? Availability { get; set; } = default!;

    public virtual ICollection<Enrollment> Enrollments { get; set; } = new HashSet<Enrollment>();
    public virtual ICollection<GroupBillingPlan> BillingPlans { get; set; } = new HashSet<GroupBillingPlan>();
    public virtual ICollection<Course> Courses { get; set; } = new HashSet<Course>();
    public virtual ICollection<GroupActivity> Activities { get; set; } = new HashSet<GroupActivity>();
    public virtual ICollection<Admission> Admissions { get; set; } = new HashSet<Admission>();
    public virtual ICollection<EntranceRule> Rules { get; set; } = new HashSet<EntranceRule>();
    public virtual ICollection<IdentityGroup> IdentityGroups { get; set; } = new HashSet<IdentityGroup>();

    public override void Configure(EntityTypeBuilder<Group> builder)
    {
        // The single-column unique index on Number is dropped, so numbers need only be unique
        // within a track; two tracks may each hold a group "G1".
        builder.Metadata.RemoveIndex(builder.HasIndex(nameof(Number)).IsUnique().Metadata.Properties);
        builder.HasIndex(nameof(Number), nameof(TrackId)).IsUnique();

        // A one-to-one self reference: EF Core puts a unique index on PreviewGroupId, so two
        // groups cannot name the same preview group.
        builder.HasOne(e => e.PreviewGroup)
            .WithOne()
            .HasForeignKey<Group>(e => e.PreviewGroupId);

        // Enrollment's mapping of the same relationship sets cascade delete.
        builder.HasMany(e => e.Enrollments)
            .WithOne(e => e.Group);

        builder.HasMany(e => e.BillingPlans)
            .WithOne(e => e.Group);

        // Deleting a group does not cascade to its identity groups, and an identity group may
        // exist without a group.
        builder.HasMany(e => e.IdentityGroups)
            .WithOne(e => e.Group)
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);

        builder.HasMany(e => e.Courses)
            .WithOne(e => e.Group);

        builder.HasMany(e => e.Activities)
            .WithOne(e => e.Group);

        builder.HasMany(e => e.Admissions)
            .WithOne(e => e.Group);

        builder.HasMany(e => e.Rules)
            .WithOne(e => e.Group);

        builder.HasMany(e => e.IdentityGroups)
            .WithOne(e => e.Group);

        builder.Navigation(e => e.Track).AutoInclude();
    }
}
