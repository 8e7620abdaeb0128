/*
 * Describes an education system that may belong to a school and always points to one grading
 * system. Configure makes Number unique per school instead of across all rows, and links the
 * grading system and the optional school. It also loads the grading system with every query, and
 * GradingSystem auto-includes its scales, so reading an education system brings the scales too.
 * Equals and GetHashCode compare the same descriptive fields on top of the base identity.
 */
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Schools.Enums;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;

namespace galneTra.Platform.Models.Groups;

public class EducationSystem : RootEntity<EducationSystem>,
    IHaveName,
    IHaveNumber,
    IHaveSchool<long?>,
    IHaveDescription
{
    #region Fields

    public long GradingSystemId { get; set; } = default!;
    public long? SchoolId { get; set; }
    public string? Name { get; set; }
    public string? Number { get; set; }
    public string? Description { get; set; }
    public int? Duration { get; set; }
    public string? Specialization { get; set; }
    public EducationLevel? Level { get; set; }
    public string? LevelName { get; set; }
    public StudySystem StudySystem { get; set; }
    public string? GradeNaming { get; set; }
    public string? Diploma { get; set; }
    public string? Language { get; set; }
    public bool PreviewLevelCompleteRequire { get; set; }
    public bool ParallelGroupAllowed { get; set; }
    public bool ParallelTrackAllowed { get; set; }
    public bool ParallelSectionAllowed { get; set; }

    #endregion

    #region Relationships

    public virtual GradingSystem GradingSystem { get; set; } = default!;
    public virtual School? School { get; set; }

    #endregion

    #region Override Methods

    public override void Configure(EntityTypeBuilder<EducationSystem> builder)
    {
        // HasIndex returns the single-column unique index on Number and RemoveIndex drops it by
        // its property list, which leaves the composite index below as the only uniqueness rule;
        // two schools may then both use Number "L1".
        builder.Metadata.RemoveIndex(builder.HasIndex(nameof(Number)).IsUnique().Metadata.Properties);
        builder.HasIndex(nameof(SchoolId), nameof(Number)).IsUnique();

        // No OnDelete is set here, so this required relationship, with its non-nullable
        // GradingSystemId, keeps EF Core's cascade default.
        builder.HasOne(e => e.GradingSystem)
            .WithMany()
            .HasForeignKey(e => e.GradingSystemId);
            
        builder.HasOne(e => e.School)
            .WithMany()
            .HasForeignKey(e => e.SchoolId)
            .IsRequired(false)
            .OnDelete(DeleteBehavior.NoAction);

        builder.Navigation(e => e.GradingSystem).AutoInclude();
    }

    public override bool Equals(EducationSystem? other)
    {
        if (base.Equals(other) &&
            Name == other?.Name &&
            Number == other?.Number &&
            Level == other?.Level &&
            StudySystem == other?.StudySystem) return true;

        return false;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(base.GetHashCode(), Name, Number, Level, StudySystem);
    }

    #endregion
}
