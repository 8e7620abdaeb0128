/*
 * Defines a payment plan and its EF Core mapping. A plan may be tied to a campaign and a
 * recurrence rule. It groups the invoices issued under it and the account books subscribed to it
 * through PaymentPlanSubscription.
 */
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Models.Calendar.Definition;
using galneTra.Platform.Standard.Models.Definition;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Finance.Payments;

[Display(Name = nameof(Lang.PaymentPlan), Description = nameof(Lang.PaymentPlanDescription), ResourceType = typeof(Lang))]
[Auditable]
public class PaymentPlan : RootEntity<PaymentPlan>,
    IDescribable,
    IHaveNumber,
    IHaveName,
    IHaveDescription,
    IHaveRRule,
    IHaveCampaign<long?>
{
    #region Properties

    public long? CampaignId { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Number { get; set; }

    #endregion Properties

    #region Relationships

    public virtual Campaign? Campaign { get; set; }
    public virtual RRule? RRule { get; set; }
    public virtual ObservableHashSet<Invoice> Invoices { get; set; } = [];
    public virtual ObservableHashSet<PaymentPlanSubscription> Subscriptions { get; set; } = [];

    #endregion Relationships

    #region Methods

    public override void Configure(EntityTypeBuilder<PaymentPlan> builder)
    {
        // CampaignId is nullable, so a plan may stand alone. NoAction keeps a campaign delete from
        // cascading to its plans, and the campaign is auto-included with every plan query.
        builder.HasOne(e => e.Campaign).WithMany().HasForeignKey(e => e.CampaignId).OnDelete(DeleteBehavior.NoAction);
        // The foreign key here is Invoice.PaymentPlanId, which is nullable, so an invoice need not
        // belong to any plan.
        builder.HasMany(e => e.Invoices)
            .WithOne(e => e.PaymentPlan);
        // The same relationship is also configured from PaymentPlanSubscription, which sets its
        // foreign key and NoAction delete. Both calls must keep naming the same pair of
        // navigations.
        builder.HasMany(e => e.Subscriptions)
            .WithOne(e => e.PaymentPlan);
        builder.Navigation(e => e.Campaign)
            .AutoInclude();
    }

    #endregion Methods
}
