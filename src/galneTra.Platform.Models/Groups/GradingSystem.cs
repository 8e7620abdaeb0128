/*
 * Defines how grades are expressed for a country: the range, the passing mark, the precision, the
 * representation and how averages are taken, plus a set of grade scales shared with other grading
 * systems. Configure gives the database defaults for these values and auto-includes the scales.
 * Equals and GetHashCode agree on one field list.
 */
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace galneTra.Platform.Models.Groups;

public class GradingSystem : RootEntity<GradingSystem>,
    IHaveName,
    IHaveNumber,
    IHaveDescription
{
    #region Fields

    public string? Name { get; set; }
    public string? Number { get; set; }
    public string? Description { get; set; }
    public GradeRepresentation Representation { get; set; }
    public GradeAverageMethod AverageMethod { get; set; }
    public Country Country { get; set; }
    public double Min { get; set; }
    public double? Passing { get; set; }
    public double Max { get; set; }
    public double Precision { get; set; }

    #endregion

    #region Relationships

    public virtual ICollection<GradeScale> Scales { get; set; } = new HashSet<GradeScale>();

    #endregion

    #region Override Methods

    public override void Configure(EntityTypeBuilder<GradingSystem> builder)
    {
        // EF Core leaves a value that equals its CLR default out of the insert, so the column
        // default applies instead. A Max of 0 is therefore stored as 20, a null Passing as 10 and
        // a Precision of 0 as 1, while Min stays 0 either way.
        builder.Property(e => e.Min).HasDefaultValue(0d);
        builder.Property(e => e.Passing).HasDefaultValue(10d);
        builder.Property(e => e.Max).HasDefaultValue(20d);
        builder.Property(e => e.Precision).HasDefaultValue(1d);
        builder.Property(e => e.Representation).HasDefaultValue(GradeRepresentation.Numeric);
        builder.Property(e => e.AverageMethod).HasDefaultValue(GradeAverageMethod.Avg);

        // With no inverse navigation this maps as many-to-many through a join table, so one scale
        // can belong to several grading systems.
        builder.HasMany(e => e.Scales)
            .WithMany();

        builder.Navigation(e => e.Scales).AutoInclude();
    }

    public override bool Equals(GradingSystem? other)
    {
        if (base.Equals(other) &&
            Name == other?.Name &&
            Number == other?.Number &&
            Max == other?.Max &&
            Representation == other?.Representation &&
            AverageMethod == other?.AverageMethod) return true;

        return false;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(base.GetHashCode(), Name, Number, Max, Representation, AverageMethod);
    }

    #endregion
}
