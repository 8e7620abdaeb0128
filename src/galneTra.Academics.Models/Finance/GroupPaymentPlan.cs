/*
 * An audited root entity that links one group to one payment plan by storing both foreign keys.
 * Its Entity Framework configuration ties each link row into the group's PaymentPlans collection
 * and always loads the group and the plan along with the row.
 */
using galneTra.Platform.Standard.Models.Definition.Security;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Academics.ViewModels.Resources;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Models;
using galneTra.Academics.Models.Hr.Definition;
using galneTra.Academics.Models.Groups;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Finance.Payments.Shared;

namespace galneTra.Academics.Models.Finance;

[Auditable]
[Display(Name = "GroupPaymentPlan", Description = "A_group_payment_plan_represents_a_financial_arrangement_for_a_group_within_a_specific_campaign__detailing_the_payment_plan_associated_with_that_group_", ResourceType = typeof(R))]
public class GroupPaymentPlan : RootEntity<GroupPaymentPlan>,  IHaveGroup, IHaveGroup<long>, IHavePaymentPlan, IHavePaymentPlan<long>
{

    public long GroupId { get; set; }
 
    public long PaymentPlanId { get; set; }



    public virtual Group Group { get; set; }
    public virtual PaymentPlan PaymentPlan { get; set; }

    public override void Configure(EntityTypeBuilder<GroupPaymentPlan> builder)
    {
        // Each link row joins the Group's PaymentPlans collection, so a group reaches its plans
        // through these rows and not through PaymentPlan directly.
        builder.HasOne(e => e.Group).WithMany(e => e.PaymentPlans);
        // WithMany() has no navigation, so a payment plan has no collection leading back to the
        // groups that use it.
        builder.HasOne(e => e.PaymentPlan).WithMany();
        // Auto-include means every query for these rows also loads the Group and the PaymentPlan,
        // with no explicit Include needed.
        builder.Navigation(e => e.Group).AutoInclude();
        builder.Navigation(e => e.PaymentPlan).AutoInclude();
    }
}
