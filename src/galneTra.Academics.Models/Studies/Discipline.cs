/*
 * Stores a discipline as a database entity, with a name, number, category, language and teaching
 * flag, plus a default session length and the number of sessions per week. It collects the
 * activities, lessons, classes, schedules and courses that refer to it, and the staff who are its
 * specialists. Its Configure override maps the many-to-many link to specialist staff onto a join
 * table with a fixed name.
 */
using galneTra.Platform.Models.Hr;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Studies
{
    [Display(Name = nameof(R.Discipline), Description = "A_discipline_is_a_specific_branch_of_knowledge_or_field_of_study__often_characterized_by_a_set_of_principles__theories__and_practices_that_guide_research_and_education_in_that_area_", ResourceType = typeof(R))]
    public class Discipline : RootEntity<Discipline>, IHaveName
    {
        public string? Name { get; set; }

        public string? Number { get; set; }

        public string? Category { get; set; }

        public string? Description { get; set; }

        public string? StudyLanguage { get; set; }

        /// <summary>
        /// SessionDuration and SessionsPerWeek are separate values: a 45-minute duration with 3
        /// sessions per week describes 135 minutes of weekly sessions, but no such product is
        /// stored or computed here.
        /// </summary>
        public bool IsTaught { get; set; }

        /// <summary>
        /// Average duration
        /// </summary>
        public TimeSpan SessionDuration { get; set; }

        /// <summary>
        /// Sessions per week
        /// </summary>
        public int SessionsPerWeek { get; set; }

        /// <summary>
        /// A single navigation with no foreign key property declared in this class.
        /// </summary>
        public virtual Schedules.Availability? ScheduleOption { get; set; }

        /// <summary>
        /// Activity.Disciplines holds the other side, and both sides are collections, so the link
        /// is many-to-many.
        /// </summary>
        public virtual ObservableHashSet<Activity> Activities { get; set; } = [];

        public virtual ObservableHashSet<Lesson> Lessons { get; set; } = [];

        public virtual ObservableHashSet<Class> Classes { get; set; } = [];

        public virtual ObservableHashSet<Staff> Specialists { get; set; } = [];

        public virtual ObservableHashSet<Schedule> Schedules { get; set; } = [];

        /// <summary>
        /// Courses for this discipline.
        /// </summary>
        public virtual ObservableHashSet<Groups.Course> Courses { get; set; } = [];

        /// <summary>
        /// This override configures only the specialists relationship; every other navigation here
        /// takes no explicit configuration from it.
        /// </summary>
        public override void Configure(EntityTypeBuilder<Discipline> builder)
        {
            // Staff.Disciplines is the other side: the disciplines a staff member is a specialist of.
            // The join table name "DisciplineSpecialists" is fixed and must match the database.
            builder.HasMany(e => e.Specialists)
                .WithMany(e => e.Disciplines)
                .UsingEntity(e => e.ToTable("DisciplineSpecialists"));
        }
    }
}
