/*
 * Links a class group to a billing plan as an audited root entity, and carries the enrollments
 * that point at that link. Configure maps three relationships: each link has one Group and one
 * Plan, reached from the other side through Group.BillingPlans and Plan.Groups, and many
 * Enrollments whose Plan navigation points back at this link. GroupId and PlanId are not named in
 * Configure, so EF Core binds them as the foreign keys by its naming convention. Group and Plan
 * are auto-included, so every query for this entity loads both without an explicit Include.
 */
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Collections.Generic;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Hr.Definition;



namespace galneTra.Platform.Models.Economat;

/// <summary>
/// A group billing plan.
/// </summary>
[Auditable]
public class GroupBillingPlan : RootEntity<GroupBillingPlan>, IHaveGroup, IHavePlan
{
    /// <summary>
    /// Gets or sets the value of the group identifier.
    /// </summary>
    /// <value>The group identifier.</value>
    public long GroupId { get; set; }

    /// <summary>
    /// Gets or sets the value of the plan identifier.
    /// </summary>
    /// <value>The plan identifier.</value>
    public long PlanId { get; set; }

    /// <summary>
    /// Gets or sets value indicating group.
    /// </summary>
    /// <value><see cref="Group" /> instance.</value>
    public virtual Group Group { get; set; }

    /// <summary>
    /// Gets or sets value indicating plan.
    /// </summary>
    /// <value><see cref="BillingPlan" /> record or null if not set.</value>
    public virtual BillingPlan Plan { get; set; }

    /// <summary>
    /// Gets or sets value indacting group enrollments.
    /// </summary>
    /// <value><see cref="ICollection{Enrollment}"/> instance.</value>
    public virtual ICollection<Enrollment> Enrollments { get; set; } = new HashSet<Enrollment>();

    /// <inheritdoc/>
    public override void Configure(EntityTypeBuilder<GroupBillingPlan> builder)
    {
        //
        // Set relationship with group

        builder.HasOne(e => e.Group)
            .WithMany(e => e.BillingPlans);

        //
        // Set relationship with plan

        builder.HasOne(e => e.Plan)
            .WithMany(e => e.Groups);

        //
        // Set relationship with enrollment.

        builder.HasMany(e => e.Enrollments)
            .WithOne(e => e.Plan);

        //
        // Configure navigation definition.

        builder.Navigation(e => e.Group)
            .AutoInclude();

        // Plan is auto-included like Group, but Enrollments is not, so reading a link's
        // enrollments still needs an explicit Include or a separate query.
        builder.Navigation(e => e.Plan)
            .AutoInclude();
    }
}
