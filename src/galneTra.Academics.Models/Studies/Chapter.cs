/*
 * Stores one chapter of a lesson as a database entity: it holds a name, a summary, an optional
 * start and end date and a done flag, and links to its lesson through LessonId. The
 * Lesson.Chapters collection holds the chapters of a lesson.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.Models.Hr.Definition;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Studies
{
    [Display(Name = nameof(R.Chapter), Description = "A_chapter_is_a_distinct_section_of_a_book_or_other_written_work__typically_covering_a_specific_topic_or_theme__and_often_numbered_or_titled_to_indicate_its_place_within_the_overall_structure_of_the_work_", ResourceType = typeof(R))]
    public class Chapter : RootEntity<Chapter>,
                           IHaveLesson, IHaveName, IDateRange, IDateRange<DateTimeOffset?>
    {
        /// <summary>
        /// This is a non-nullable key, so every chapter must point to an existing lesson, and
        /// Entity Framework treats the relationship as required.
        /// </summary>
        public long LessonId { get; set; }

        public string? Name { get; set; }

        public string? Summary { get; set; }

        /// <summary>
        /// Both ends of the date range may be null, as IDateRange&lt;DateTimeOffset?&gt; requires,
        /// so a chapter can be stored before it is dated.
        /// </summary>
        public DateTimeOffset? StartOn { get; set; }

        public DateTimeOffset? EndsOn { get; set; }

        public bool IsDone { get; set; }

        [ForeignKey(nameof(LessonId))]
        public virtual Lesson? Lesson { get; set; }
    }
}
