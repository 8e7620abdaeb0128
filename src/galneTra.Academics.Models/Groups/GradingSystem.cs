/*
 * Defines grading systems and their grade scales as Entity Framework Core entities. A
 * GradingSystem holds a numeric range, a display style and an averaging method, plus a set of
 * scales that loads automatically. Each class overrides equality to combine the base check with a
 * subset of its fields, and hashes those same fields.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;


namespace galneTra.Academics.Models.Groups
{

    [Display(ResourceType = typeof(R), Name = nameof(R.GradingSystem), Description = nameof(R.A_grading_system_is_a_structured_framework_used_to_evaluate_and_assign_scores_or_grades_to_students_based_on_their_academic_performance_))]
    public class GradingSystem : RootEntity<GradingSystem>, IHaveName, IHaveNumber, IHaveDescription
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public GradeRepresentation Representation { get; set; }
        public GradeAverageMethod AverageMethod { get; set; }
        public Country Country { get; set; }
        public double Min { get; set; }
        public double? Passing { get; set; }
        public double Max { get; set; }
        public double Precision { get; set; }


        public virtual ObservableHashSet<GradeScale> Scales { get; set; } = [];


        public override void Configure(EntityTypeBuilder<GradingSystem> builder)
        {
            // On insert, EF Core leaves out a property that equals its CLR default and lets the
            // column default apply. So a Max of 0 is saved as 20 and a Precision of 0 is saved as
            // 1.
            builder.Property(e => e.Min).HasDefaultValue(0d);
            // ValueGeneratedNever makes EF always send Passing, so a null Passing is stored as
            // null rather than 10.
            builder.Property(e => e.Passing).HasDefaultValue(10d).ValueGeneratedNever();
            builder.Property(e => e.Max).HasDefaultValue(20d);
            builder.Property(e => e.Precision).HasDefaultValue(1d);
            builder.Property(e => e.Representation).HasDefaultValue(GradeRepresentation.Numeric);
            builder.Property(e => e.AverageMethod).HasDefaultValue(GradeAverageMethod.Avg);
            // Many-to-many with no navigation back from GradeScale, so EF keeps the links in a
            // join table and one scale can belong to several systems.
            builder.HasMany(e => e.Scales).WithMany();
            builder.Navigation(e => e.Scales).AutoInclude();

        }

        /// <summary>
        /// Min, Passing, Precision, Country, Description and Scales are left out, so systems that
        /// differ only in these compare equal once the base check passes.
        /// </summary>
        public override bool Equals(GradingSystem other) =>
           base.Equals(other) && Name == other?.Name && Number == other?.Number && Max == other?.Max && Representation == other?.Representation && AverageMethod == other?.AverageMethod;
        public override int GetHashCode() => System.HashCode.Combine(base.GetHashCode(), Name, Number, Max, Representation, AverageMethod);

    }

    public class GradeScale : RootEntity<GradeScale>, IHaveName, IHaveNumber, IHaveDescription
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }

        public double? Value { get; set; }
        public double Max { get; set; }

        public string Alpha { get; set; }
        public string Color { get; set; }



        /// <summary>
        /// Description, Alpha and Color are left out of both equality and the hash code.
        /// </summary>
        public override bool Equals(GradeScale other) =>
           base.Equals(other) && Name == other?.Name && Number == other?.Number && Value == other?.Value && Max == other?.Max;
        public override int GetHashCode() => System.HashCode.Combine(base.GetHashCode(), Name, Number, Value, Max);

    }
}
