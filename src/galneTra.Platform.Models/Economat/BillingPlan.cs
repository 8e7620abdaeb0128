/*
 * Defines a named, numbered billing plan holding invoice items and GroupBillingPlan entries,
 * optionally tied to a campaign.
 */
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models.Definition;

namespace galneTra.Platform.Models.Economat;

[Auditable]
public class BillingPlan(
) : RootEntity<BillingPlan>(
), IHaveCampaign<long?>,
   IHaveNumber,
   IHaveName,
   IHaveDescription
{
    public long? CampaignId { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }

    public string? Number { get; set; }

    public virtual Campaign? Campaign { get; set; }

    public virtual ICollection<InvoiceItem> Items { get; set; } = new HashSet<InvoiceItem>();


    public override void Configure(EntityTypeBuilder<BillingPlan> builder)
    {
        // Each InvoiceItem points back through its Plan navigation, so the foreign key sits on the
        // invoice item.
        builder.HasMany(e => e.Items)
               .WithOne(e => e.Plan);

        // Campaign.BillingPlans is the inverse, and the key is the nullable CampaignId, so a plan
        // may have no campaign.
        builder.HasOne(e => e.Campaign)
               .WithMany(e => e.BillingPlans);
    }
}
