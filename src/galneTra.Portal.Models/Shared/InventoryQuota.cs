/*
 * Models a per-account quota on an inventory, its limit details and the requests made against it.
 * An InventoryQuota ties one account to one inventory, owns QuotaDetails rows giving a unit
 * maximum for a time span, and gathers QuotaRequest rows that ask for units and carry an action
 * and state. Quota details load automatically with each quota.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Portal.Models.Shared;

public class InventoryQuota : RootEntity<InventoryQuota>
{
	/// <summary>
	/// Id is the identifier type from the Indentifier namespace.
	/// </summary>
	public Id AccountId { get; set; }
	public Id InventoryId { get; set; }
	public int? Usage { get; set; }
	public int? MaxQuotaRequestUnits { get; set; }

	[ForeignKey(nameof(AccountId))]
	public virtual Account Account { get; set; }
	public virtual Inventory Inventory { get; set; }

	#region Configuration
	public override void Configure(EntityTypeBuilder<InventoryQuota> builder)
	{
		builder.HasOne(e => e.Account).WithMany().HasForeignKey(e => e.AccountId).IsRequired();
		builder.HasOne(e => e.Inventory).WithMany().HasForeignKey(e => e.InventoryId).IsRequired();
		// QuotaDetails declares no key back to its quota, so a shadow column named
		// InventoryQuotaId holds the link, and details may exist without a quota.
		builder.HasMany(e => e.Quota).WithOne().HasForeignKey("InventoryQuotaId").IsRequired(false);
		builder.HasMany(e => e.QuotaRequest).WithOne(e => e.Inventory);
		// Every query for an InventoryQuota also loads its QuotaDetails.
		builder.Navigation(e => e.Quota).AutoInclude();
	}
	#endregion

	public virtual ICollection<QuotaDetails> Quota { get; set; } = new HashSet<QuotaDetails>();
	public virtual ICollection<QuotaRequest> QuotaRequest { get; set; } = new HashSet<QuotaRequest>();
}

/// <summary>
/// Only reachable through its parent quota's Quota collection; it has no navigation of its own.
/// </summary>
public class QuotaDetails : RootEntity<QuotaDetails>
{
	public int? MaxUnits { get; set; }
	public TimeSpan? TimeSpan { get; set; }
}

/// <summary>
/// Its action and state come through IActionState, and RejectedOn records a rejection time.
/// </summary>
public class QuotaRequest : RootEntity<QuotaRequest>, IActionState
{
	public Id AccountId { get; set; }
	public Id InventoryId { get; set; }

	public int Units { get; set; }
	public EntityAction Action { get; set; }
	public ActionState State { get; set; }
	public DateTimeOffset? RejectedOn { get; set; }

	[ForeignKey(nameof(AccountId))]
	public virtual Account Account { get; set; }
	/// <summary>
	/// Despite its name this navigation is an InventoryQuota, and InventoryId is its key, as set up
	/// in Configure.
	/// </summary>
	public virtual InventoryQuota Inventory { get; set; }

	#region Configuration
	public override void Configure(EntityTypeBuilder<QuotaRequest> builder)
	{
		builder.HasOne(e => e.Account).WithMany().HasForeignKey(e => e.AccountId).IsRequired();
		builder.HasOne(e => e.Inventory).WithMany().HasForeignKey(e => e.InventoryId).IsRequired();
	}
	#endregion
}
