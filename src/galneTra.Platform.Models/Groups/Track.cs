/*
 * Describes a study track offered by one school, optionally tied to an education system, that
 * holds groups and identity groups. Configure makes Number unique per school and keeps deletes
 * from spreading to groups and identity groups. It also loads the education system, with its
 * grading system and scales, whenever a track is read. Group auto-includes Track, so this chain
 * also runs for every group and enrollment query.
 */
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Groups;

[Auditable]
public class Track : RootEntity<Track>,
    IHaveName, IHaveNumber, IHaveSchool, IHaveSchool<long>,
    IHaveIdentityGroups
{
    public long SchoolId { get; set; }
    public long? EducationSystemId { get; set; }
    public string? Description { get; set; }
    public string? Name { get; set; }
    public string? Number { get; set; }
    public string? Faculty { get; set; }
    public string? Department { get; set; }
    public string? EntranceLevel { get; set; }
    [Obsolete("Use the new property 'EducationSystem.StudySystem' instead")]
    public StudySystem StudySystem { get; set; }
    [Obsolete("Use the new property 'EducationSystem.Duration' instead")]
    public int? Duration { get; set; }
    [Obsolete("Use the new property 'EducationSystem.Level' instead")]
    public string? Cycle { get; set; }
    [Obsolete("Use the new property 'EducationSystem.MinScore' instead")]
    public double MinScore { get; set; }
    [Obsolete("Use the new property 'EducationSystem.MaxScore' instead")]
    public double MaxScore { get; set; }

    public virtual School School { get; set; } = default!;
    public virtual EducationSystem? EducationSystem { get; set; }
    public virtual ICollection<Group> Groups { get; set; } = new HashSet<Group>();
    public virtual ICollection<IdentityGroup> IdentityGroups { get; set; } = new HashSet<IdentityGroup>();

    public override void Configure(EntityTypeBuilder<Track> builder)
    {        
        // Replaces the unique index on Number alone with one on SchoolId plus Number, so each
        // school numbers its tracks on its own.
        builder.Metadata.RemoveIndex(builder.HasIndex(nameof(Number)).IsUnique().Metadata.Properties);
        builder.HasIndex(nameof(SchoolId), nameof(Number)).IsUnique();

        // Deleting a track does not cascade to its groups. By contrast, deleting a group removes
        // its enrollments.
        builder.HasMany(e => e.Groups)
            .WithOne(e => e.Track)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasMany(e => e.IdentityGroups)
            .WithOne(e => e.Track)
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);

        builder.Navigation(e => e.EducationSystem).AutoInclude();
    }
}
