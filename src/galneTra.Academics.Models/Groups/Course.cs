/*
 * Describes a course as an EF Core entity that ties one Group and one Discipline together through
 * GroupId and DisciplineId, and holds a description, a weight, a requirement and the enrollments
 * made in it. Configure sets only loading: both linked entities come back with every query of
 * courses.
 */
using galneTra.Academics.Models.Hr.Definition;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Academics.Models.Groups
{
    [Auditable]
    [Display(Name = nameof(R.Course), Description = nameof(R.A_course_is_a_structured_program_of_study_that_covers_a_specific_subject_or_topic__typically_offered_by_educational_institutions_and_designed_to_provide_students_with_knowledge_and_skills_in_that_area_), ResourceType = typeof(R))]
    public class Course : RootEntity<Course>, IHaveGroup, IHaveGroup<long>, IHaveDescription, IHaveDiscipline, IHaveDiscipline<long>
    {
        public override void Configure(EntityTypeBuilder<Course> builder)
        {
            // AutoInclude makes EF Core load Group and Discipline with every Course query, so code
            // reading these navigations needs no Include; a query can opt out with
            // IgnoreAutoIncludes.
            builder.Navigation(e => e.Group).AutoInclude();
            builder.Navigation(e => e.Discipline).AutoInclude();
        }
        public long GroupId { get; set; }
        public long DisciplineId { get; set; }
        public string? Description { get; set; }
        public int Weight { get; set; }
        public Requirement Requirement { get; set; }
        /// <summary>
        /// Starts as an empty set, so a new course's Enrollments is never null before it is saved.
        /// </summary>
        public virtual ObservableHashSet<Enrollment> Enrollments { get; set; } = [];

        [ForeignKey("GroupId")]
        public virtual Group Group { get; set; }
        [ForeignKey("DisciplineId")]
        public virtual Discipline? Discipline { get; set; }
    }
}
