/*
 * Describes a class as a database entity that ties one group to one discipline and one activity,
 * with an optional campaign and term. It also holds timing data for planning: a total time with
 * its unit, a daily maximum, an average session length, a priority, a time preference and an
 * optional date range. The Activity.Classes and Discipline.Classes collections point back to these
 * rows.
 */
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Hr.Definition;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Studies
{
    [Display(Name = nameof(R.Class), Description = "A_class_is_a_structured_educational_session_or_course_that_typically_involves_a_group_of_students_learning_from_an_instructor__covering_specific_subjects_or_topics_", ResourceType = typeof(R))]
    [Table("Classes")]
    public class Class : RootEntity<Class>,
                         IHaveDiscipline, IHaveCampaign<long?>, IDateRange, IDateRange<DateTimeOffset?>,
                         IHaveName, IHaveDescription
    {
        /// <summary>
        /// The group, discipline and activity keys are non-nullable, so each class must refer to an
        /// existing row of each, and those relationships are required.
        /// </summary>
        public long GroupId { get; set; }

        public long DisciplineId { get; set; }

        public long ActivityId { get; set; }

        /// <summary>
        /// The campaign and term keys are nullable, so both links are optional; this nullable
        /// campaign key is why the class implements IHaveCampaign&lt;long?&gt;.
        /// </summary>
        public long? CampaignId { get; set; }

        public long? TermId { get; set; }

        public string? Name { get; set; }

        public string? Description { get; set; }

        /// <summary>
        /// The property is stored in a column named "TimeSpan", so renaming TotalTime in code keeps
        /// the schema, but changing this attribute renames the column and needs a matching database
        /// change.
        /// </summary>
        [Column("TimeSpan")]
        public TimeSpan TotalTime { get; set; }

        public TimeUnit TimeUnit { get; set; }

        /// <summary>
        /// Max time to spend by day
        /// </summary>
        public TimeSpan MaxDaily { get; set; }

        /// <summary>
        /// Session average duration
        /// </summary>
        public TimeSpan SessionDuration { get; set; }

        public int Priority { get; set; }

        public TimePreference TimePreference { get; set; }

        public DateTimeOffset? StartOn { get; set; }

        public DateTimeOffset? EndsOn { get; set; }

        /// <summary>
        /// The type is written with its namespace, Groups.Group, rather than as a plain Group.
        /// </summary>
        [ForeignKey(nameof(GroupId))]
        public virtual Groups.Group? Group { get; set; }

        [ForeignKey(nameof(DisciplineId))]
        public virtual Discipline? Discipline { get; set; }

        [ForeignKey(nameof(CampaignId))]
        public virtual Campaign? Campaign { get; set; }

        /// <summary>
        /// The term in which this class is scheduled.
        /// </summary>
        [ForeignKey(nameof(TermId))]
        public virtual Term? Term { get; set; }

        [ForeignKey(nameof(ActivityId))]
        public virtual Activity? Activity { get; set; }
    }
}
