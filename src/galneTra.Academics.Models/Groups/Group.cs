/*
 * Models a group of students inside a track: its capacity, level, credit, admission age limits and
 * an optional section. It also holds the group's collections of enrollments, payment plans,
 * courses, activities, admissions and entrance rules. Configure replaces the unique index on
 * Number with one on Number and TrackId, links an optional preview group one-to-one, and makes the
 * group the principal side of each collection. GroupActivity joins a group to an activity and
 * stores a Coeff for each pair.
 */
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Hr.Definition;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models;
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
    [Display(ResourceType = typeof(R), Name = nameof(R.Group), Description = nameof(R.A_group_represents_a_collection_of_students_organized_for_educational_purposes__often_within_a_specific_track_or_course__allowing_for_structured_learning_and_interaction_))]
    public class Group : RootEntity<Group>, IHaveTrack, IHaveFullName
    {
        public long TrackId { get; set; }
        public long? SectionId { get; set; }
        public long? PreviewGroupId { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        /// <summary>
        /// Computed on each read with no setter. If Track is null, the result is Name followed by a
        /// trailing space.
        /// </summary>
        public string FullName { get => Name + " " + Track?.Number; }
        public int Capacity { get; set; }
        public int Level { get; set; }
        public string Description { get; set; }
        public int Credit { get; set; }
        public int RequiredCredit { get; set; }
        public Requirement Requirement { get; set; }

        public bool IsAdmissionRequired { get; set; }
        public bool IsOpenForAdmission { get; set; }
        public int MinEntranceAge { get; set; }
        public int MaxEntranceAge { get; set; }

        public virtual Track Track { get; set; }
        public virtual Group PreviewGroup { get; set; }
        public virtual Section Section { get; set; }
        public virtual ObservableHashSet<Enrollment> Enrollments { get; set; } = [];
        public virtual ObservableHashSet<GroupPaymentPlan> PaymentPlans { get; set; } = [];
        public virtual ObservableHashSet<Course> Courses { get; set; } = [];
        public virtual ObservableHashSet<GroupActivity> Activities { get; set; } = [];
        public virtual ObservableHashSet<Admission> Admissions { get; set; } = [];
        public virtual ObservableHashSet<EntranceRule> Rules { get; set; } = [];



        public virtual Availability Availability { get; set; }




        public override void Configure(EntityTypeBuilder<Group> builder)
        {
            // HasIndex gets or creates the unique index on Number alone, and its properties are
            // then used to remove that index. Number therefore need not be unique across tracks;
            // for example, two tracks can each have a group numbered "A".
            builder.Metadata.RemoveIndex(builder.HasIndex(nameof(Number)).IsUnique().Metadata.Properties);
            builder.HasIndex(nameof(Number), nameof(TrackId)).IsUnique();
            // For a one-to-one, EF makes the foreign key unique. So a group has at most one
            // preview group, and any group is the preview of at most one other group.
            builder.HasOne(e => e.PreviewGroup).WithOne().HasForeignKey<Group>(e => e.PreviewGroupId);
            builder.HasMany(e => e.Enrollments).WithOne(e => e.Group);
            builder.HasMany(e => e.PaymentPlans).WithOne(e => e.Group);
            builder.HasMany(e => e.Courses).WithOne(e => e.Group);
            builder.HasMany(e => e.Activities).WithOne(e => e.Group);
            builder.HasMany(e => e.Admissions).WithOne(e => e.Group);
            builder.HasMany(e => e.Rules).WithOne(e => e.Group);
            // Track loads with every Group query, which gives FullName the track number.
            builder.Navigation(e => e.Track).AutoInclude();


        }



    }

    public class GroupActivity : RootEntity<GroupActivity>
    {
        public long ActivityId { get; set; }
        public long GroupId { get; set; }
        public int Coeff { get; set; }
        /// <summary>
        /// ForeignKey attributes bind ActivityId and GroupId to their navigations. Group.Configure
        /// pairs the Group side with Group.Activities.
        /// </summary>
        [ForeignKey(nameof(ActivityId))]
        public virtual Activity Activity { get; set; }
        [ForeignKey(nameof(GroupId))]
        public virtual Group Group { get; set; }

    }
}
