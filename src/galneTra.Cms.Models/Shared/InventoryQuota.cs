/*
 * Entity for one account's quota on one inventory, holding its usage, a cap on request units, its
 * quota detail rows and the quota requests filed against it. Configure makes both the account and
 * the inventory required, and auto-includes the detail rows on every load.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using static galneTra.Platform.Standard.Models.Processing.ActionState;

namespace galneTra.Cms.Models.Shared;

public class InventoryQuota : RootEntity<InventoryQuota>
{
    public Id AccountId { get; set; } = default!;
    public Id InventoryId { get; set; } = default!;
    public int? Usage { get; set; } = default!;
    public int? MaxQuotaRequestUnits { get; set; } = default!;

    public virtual Account Account { get; set; } = default!;
    public virtual Inventory Inventory { get; set; } = default!;

    public override void Configure(EntityTypeBuilder<InventoryQuota> builder)
    {
        builder.HasOne(e => e.Account).WithMany()
            .HasForeignKey(e => e.AccountId)
            .IsRequired();
        builder.HasOne(e => e.Inventory).WithMany()
            .HasForeignKey(e => e.InventoryId)
            .IsRequired();

        // QuotaDetails has no navigation or key property pointing back to its quota. The link
        // therefore lives in a nullable shadow foreign key column named InventoryQuotaId.
        builder.HasMany(e => e.Quota)
            .WithOne()
            .HasForeignKey("InventoryQuotaId")
            .IsRequired(false);
        builder.HasMany(e => e.QuotaRequest).WithOne(e => e.Inventory);

        builder.Navigation(e => e.Quota).AutoInclude();
    }

    public virtual ICollection<QuotaDetails> Quota { get; set; } = new HashSet<QuotaDetails>();
    public virtual ICollection<QuotaRequest> QuotaRequest { get; set; } = new HashSet<QuotaRequest>();
}
