/*
 * Maps one student's enrollment in one group under one campaign for Entity Framework Core, with an
 * optional payment plan, an optional approval, a status and a set of courses. Configure links the
 * group and student sides without cascading deletes. It also marks student, group, campaign and
 * plan to load automatically, so CanAccept and CanFail normally see a loaded Campaign when the
 * enrollment comes from a query.
 */
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Hr.Definition;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Security.Approvals;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Groups
{

    [Approval]
    [Auditable]
    [Display(ResourceType = typeof(R), Name = nameof(R.Enrollment), Description = nameof(R.An_enrollment_is_the_process_of_officially_registering_or_signing_up_for_a_course__program__or_institution__confirming_one_s_participation_and_commitment_to_the_educational_experience_))]
    public class Enrollment : RootEntity<Enrollment>, IHaveDescription,
        IHaveGroup,
        IHaveStudent,
        IHaveCampaign,
        IHaveNumber,
        Platform.Models.Security.Approvals.IHaveApproval
    {
        public long StudentId { get; set; }
        public long GroupId { get; set; }
        public long CampaignId { get; set; }
        /// <summary>
        /// Nullable, so an enrollment can be stored with no approval linked yet.
        /// </summary>
        public long? ApprovalId { get; set; }
        /// <summary>
        /// Optional key of the group payment plan exposed through Plan.
        /// </summary>
        public long? PlanId { get; set; }

        public string Number { get; set; }
        public string Description { get; set; }
        public EnrollmentStatus Status { get; set; }

        public virtual GroupPaymentPlan Plan { get; set; }
        public virtual Student Student { get; set; }
        public virtual Group Group { get; set; }
        public virtual Campaign Campaign { get; set; }
        public virtual Approval Approval { get; set; }
        public virtual ObservableHashSet<Course> Courses { get; set; } = [];





        public override void Configure(EntityTypeBuilder<Enrollment> builder)
        {

            // Deleting a group or student does not cascade to its enrollments. Group.Configure
            // declares this same relationship from the group side.
            builder.HasOne(e => e.Group).WithMany(e => e.Enrollments)
                .OnDelete(DeleteBehavior.NoAction);
            builder.HasOne(e => e.Student).WithMany(e => e.Enrollments)
                .OnDelete(DeleteBehavior.NoAction);

            // Auto-included navigations are loaded by every Enrollment query unless that query
            // ignores auto-includes. Courses and Approval are not auto-included.
            builder.Navigation(e => e.Student).AutoInclude();
            builder.Navigation(e => e.Group).AutoInclude();
            // CanAccept and CanFail use Campaign. If it is null or not loaded, the lifted
            // comparison on EndsOn is false, so the campaign counts as not ended and only Status
            // decides.
            builder.Navigation(e => e.Campaign).AutoInclude();
            builder.Navigation(e => e.Plan).AutoInclude();



        }

        /// <summary>
        /// An enrollment can still be accepted while it is not accepted yet and its campaign has not ended.
        /// </summary>
        public bool CanAccept() => Status != EnrollmentStatus.Accepted && !(Campaign?.EndsOn < DateTimeOffset.UtcNow);

        /// <summary>
        /// An enrollment can still be failed while it is not failed yet and its campaign has not ended.
        /// </summary>
        public bool CanFail() => Status != EnrollmentStatus.Failed && !(Campaign?.EndsOn < DateTimeOffset.UtcNow);
    }
}
