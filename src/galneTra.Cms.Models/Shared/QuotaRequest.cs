/*
 * Entity for an account's request for a number of units against an inventory quota. It carries an
 * action, its processing state, and the times it was approved or rejected. Configure makes both
 * the account and the quota link required.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using static galneTra.Platform.Standard.Models.Processing.ActionState;

namespace galneTra.Cms.Models.Shared;

public class QuotaRequest : RootEntity<QuotaRequest>, IActionState
{
    public Id AccountId { get; set; } = default!;
    /// <summary>
    /// Despite its name, this key points at an InventoryQuota row, as the Inventory navigation and
    /// the Configure mapping show.
    /// </summary>
    public Id InventoryId { get; set; } = default!;
    public int Units { get; set; } = default!;

    public EntityAction Action { get; set; } = default!;
    public ActionState State { get; set; }

    public DateTimeOffset? ApprovedOn { get; set; } = default!;
    public DateTimeOffset? RejectedOn { get; set; } = default!;

    public virtual Account Account { get; set; } = default!;
    public virtual InventoryQuota Inventory { get; set; } = default!;

    public override void Configure(EntityTypeBuilder<QuotaRequest> builder)
    {
        builder.HasOne(e => e.Account).WithMany()
            .HasForeignKey(e => e.AccountId)
            .IsRequired();
        builder.HasOne(e => e.Inventory).WithMany()
            .HasForeignKey(e => e.InventoryId)
            .IsRequired();
    }
}
