/*
 * Defines a schedule entity that links a slot to its discipline, activity, room, teacher, chat,
 * folder and recurrence rule, and holds the staff who supervise and grade it, its marks and its
 * Assiduity records. Configure sets the relations: marks are deleted with the schedule,
 * supervisors and graders use their own join tables, and the teacher is optional. Timing lives in
 * the RRule, which loads with every query; the old date and time fields remain but are marked
 * obsolete.
 */
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Hr.Definition;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Communication.Standard.Models;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Models.Calendar.Definition;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.Models.Examinations;

namespace galneTra.Academics.Models.Schedules
{
    [Display(Name = nameof(R.Schedule), Description = nameof(R.A_schedule_is_a_structured_plan_that_outlines_the_timing_and_sequence_of_events__activities__or_tasks__typically_organized_by_date_and_time_), ResourceType = typeof(R))]
    public class Schedule : RootEntity<Schedule>, IHaveDiscipline<long?>, IHaveRRule, IHaveFolder
    {
        public override void Configure(EntityTypeBuilder<Schedule> builder)
        {
            // Optional one-to-one chat, with no navigation back from the chat.
            _ = builder.HasOne<Communication.Standard.Models.Chat>(e => e.Chat).WithOne().IsRequired(false);

            // Cascade means deleting a schedule also deletes its marks, so a mark cannot outlive
            // its schedule.
            _ = builder.HasMany(e => e.Marks).WithOne(e => e.Schedule).HasForeignKey(e => e.ScheduleId).OnDelete(DeleteBehavior.Cascade);
            // Supervisors and Graders both join Schedule to Staff, so each gets its own table, and
            // Staff has a matching set for each (Supervising and Grading).
            _ = builder.HasMany(e => e.Supervisors).WithMany(e => e.Supervising).UsingEntity(e => e.ToTable("Supervisors"));
            _ = builder.HasMany(e => e.Graders).WithMany(e => e.Grading).UsingEntity(e => e.ToTable("Graders"));
            // The teacher's schedules (Staff.Schedules) follow this link.
            _ = builder.HasOne(e => e.Teacher).WithMany(e => e.Schedules).HasForeignKey(e => e.TeacherId).IsRequired(false);
            // The rule loads with every schedule, so code moving off the obsolete fields can read
            // RRule without Include; it is still null when RRuleId is null.
            builder.Navigation(e => e.RRule).AutoInclude();
        }

        /// <summary>
        /// These remain ordinary mapped properties, and Obsolete only makes the compiler warn
        /// wherever they are used.
        /// </summary>
        [Obsolete("Use RRule.StartOn instead")]
        public DateTimeOffset? StartOn { get; set; }
        [Obsolete("Use RRule.EndsOn instead")]
        public DateTimeOffset? EndsOn { get; set; }
        [Obsolete("Use RRule.Freq instead")]
        public string? RecurrenceDays { get; set; }
        [Obsolete("Use RRule.StartAt instead")]
        public TimeOnly StartAt { get; set; }
        [Obsolete("Use RRule.EndAt instead")]
        public TimeOnly EndsAt { get; set; }
        public long? FolderId { get; set; }
        public long? RRuleId { get; set; }
        public long? TeacherId { get; set; }
        public long? ActivityId { get; set; }
        public long? DisciplineId { get; set; }
        public long? RoomId { get; set; }
        public long? ChatId { get; set; }
        public virtual ObservableHashSet<Staff> Supervisors { get; set; } = [];
        public virtual ObservableHashSet<Staff> Graders { get; set; } = [];
        public virtual ObservableHashSet<Assiduity> Assiduities { get; set; } = [];
        public virtual ObservableHashSet<Mark> Marks { get; set; } = [];
        public Uri? Link { get; set; }
        public virtual Platform.Standard.Models.FileSystems.FileEntry? Folder { get; set; }
        public virtual RRule? RRule { get; set; }
        public virtual Discipline? Discipline { get; set; }
        public virtual Staff? Teacher { get; set; }
        public virtual Studies.Activity? Activity { get; set; }
        public virtual Room? Room { get; set; }
        public virtual Chat? Chat { get; set; }
    }
}
