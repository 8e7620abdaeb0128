/*
 * Records one student's enrollment in a group for a campaign, with an optional billing plan, a
 * status and the courses it covers. Configure ties each enrollment to the group's Enrollments
 * collection and makes loading an enrollment also load its student, group, campaign and plan.
 * Group auto-includes Track, which auto-includes EducationSystem, so the same query also reaches
 * the grading system and its scales.
 */
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Groups.Enums;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Groups;

[Approvable]
[Auditable]
public partial class Enrollment : RootEntity<Enrollment>,
    IHaveDescription,
    IHavePlan<long?>,
    IHaveGroup, IHaveGroup<long>,
    IHaveStudent, IHaveStudent<long>,
    IHaveCampaign, IHaveCampaign<long>,
    IHaveNumber
{
    public long? PlanId { get; set; }
    public long StudentId { get; set; }
    public long GroupId { get; set; }
    public long CampaignId { get; set; }

    [Obsolete("Use GroupInvoiceId instead, to be removed after migration")]
    public long? InvoiceId { get; set; }
    public string? Number { get; set; }
    public string? Description { get; set; }
    public EnrollmentStatus Status { get; set; }

    /// <summary>
    /// Binds the optional plan to PlanId; a null PlanId means the enrollment has no plan.
    /// </summary>
    [ForeignKey(nameof(PlanId))]
    public virtual GroupBillingPlan? Plan { get; set; }
    public virtual Group Group { get; set; } = default!;
    public virtual Campaign Campaign { get; set; } = default!;
    public virtual ICollection<Course> Courses { get; set; } = new HashSet<Course>();

    public override void Configure(EntityTypeBuilder<Enrollment> builder)
    {
        // Deleting a group deletes its enrollments. Group's own mapping of Enrollments describes
        // this same relationship and sets no delete rule of its own.
        builder.HasOne(e => e.Group)
            .WithMany(e => e.Enrollments)
            .OnDelete(DeleteBehavior.Cascade);

        builder.Navigation(e => e.Student).AutoInclude();
        builder.Navigation(e => e.Group).AutoInclude();
        builder.Navigation(e => e.Campaign).AutoInclude();
        builder.Navigation(e => e.Plan).AutoInclude();
    }
}
