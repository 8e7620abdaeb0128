/*
 * Models an education system as an EF Core entity: a named, numbered programme tied to a required
 * grading system and, optionally, to one school and one enrollment setting, with level, duration,
 * language and diploma details. Configure makes numbers unique per school, wires the three
 * relations and always loads the grading system. Equals and GetHashCode use the same fields, so
 * they stay consistent.
 */
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Groups
{
    [Display(Name = nameof(R.EducationSystem), Description = nameof(R.An_education_system_is_a_structured_framework_that_encompasses_the_policies__institutions__and_practices_designed_to_provide_education_and_training_to_individuals_within_a_specific_context_), ResourceType = typeof(R))]
    public class EducationSystem : RootEntity<EducationSystem>, IHaveName, IHaveNumber, IHaveDescription
    {
        public override void Configure(EntityTypeBuilder<EducationSystem> builder)
        {
            // HasIndex finds or creates the unique index on Number, and its property list is then
            // used to remove it, so no index on Number alone remains.
            builder.Metadata.RemoveIndex(builder.HasIndex(e => e.Number).IsUnique().Metadata.Properties);
            // Numbers only need to be unique within one school: two schools may both use "1", but
            // one school cannot use it twice.
            _ = builder.HasIndex(e => new { e.SchoolId, e.Number }).IsUnique();
            _ = builder.HasOne<GradingSystem>(e => e.GradingSystem).WithMany().HasForeignKey(e => e.GradingSystemId);
            // NoAction means a school's deletion does not cascade to its education systems.
            _ = builder.HasOne<Schools.School>(e => e.School).WithMany().HasForeignKey(e => e.SchoolId).IsRequired(false).OnDelete(DeleteBehavior.NoAction);
            _ = builder.HasOne(e => e.Enrollment).WithOne().IsRequired(false);
            builder.Navigation(e => e.GradingSystem).AutoInclude();
        }

        public long GradingSystemId { get; set; }
        public long? SchoolId { get; set; }
        public long? EnrollmentId { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public string? Description { get; set; }
        public int? Duration { get; set; }
        public string? Specialization { get; set; }
        public EducationLevel? Level { get; set; }
        public string? LevelName { get; set; }
        public StudySystem StudySystem { get; set; }
        public EducationCategory Category { get; set; }
        public string? GradeNaming { get; set; }
        public string? Diploma { get; set; }
        public string? Language { get; set; }
        public virtual GradingSystem GradingSystem { get; set; }
        public virtual School? School { get; set; }
        public virtual EnrollmentSetting? Enrollment { get; set; }

        /// <summary>
        /// Only name, number, level and study system are added to the base check, so two systems
        /// that differ only in description, duration or language count as equal.
        /// </summary>
        public override bool Equals(EducationSystem? other)
        {
            return base.Equals(other) && Name == other?.Name && Number == other?.Number
                && Level == other?.Level && StudySystem == other?.StudySystem;
        }

        /// <summary>
        /// Hashes exactly the fields Equals compares, so equal systems land in the same hash
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), Name, Number, Level, StudySystem);
        }
    }
}
