/*
 * Describes a product's inventory for one market and an owning account, with the stock records
 * flowing in and out of it and its pricings. Configure sets up the relationships and makes Product
 * and Market load with every inventory query. Stock links to inventories twice, once as source and
 * once as target, so both sides are named explicitly.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Academics.Models.Finance;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Portal.Models.Shared;

public class Inventory : RootEntity<Inventory>, IHaveNumber, IHaveDescription, IHaveOwner<long?>
{
	public long ProductId { get; set; } = default!;
	public long? OwnerId { get; set; } = default!;
	public long MarketId { get; set; } = default!;

	public string? Number { get; set; } = default!;
	public string? Description { get; set; } = default!;
	public int Unit { get; set; }
	public int? Quantity { get; set; }

	/// <summary>
	/// Stock has two navigations to Inventory, so InverseProperty tells Entity Framework which one
	/// each collection pairs with; without it the relationships would be ambiguous.
	/// </summary>
	[InverseProperty(nameof(Stock.TargetInventory))]
	public virtual ICollection<Stock> Incoming { get; set; } = new HashSet<Stock>();

	[InverseProperty(nameof(Stock.SourceInventory))]
	public virtual ICollection<Stock> Outgoing { get; set; } = new HashSet<Stock>();
	public virtual ICollection<Pricing> Pricings { get; set; } = new HashSet<Pricing>();

	public virtual Product Product { get; set; }
	[ForeignKey(nameof(OwnerId))]
	public virtual Account Owner { get; set; }
	public virtual CulturePreference Market { get; set; }

	#region Configuration
	public override void Configure(EntityTypeBuilder<Inventory> builder)
	{
		// WithMany() has no collection on Account, so accounts can't navigate back to their
		// inventories.
		builder.HasOne(e => e.Owner).WithMany().HasForeignKey(e => e.OwnerId).IsRequired();
		builder.HasOne(e => e.Market).WithMany().HasForeignKey(e => e.MarketId);
		builder.HasMany(e => e.Pricings).WithOne().HasForeignKey(e => e.InventoryId).IsRequired(false);

		// Optional keys let a stock have no target here, or no source on the Outgoing side.
		builder.HasMany(e => e.Incoming).WithOne(e => e.TargetInventory).HasForeignKey(e => e.TargetInventoryId).IsRequired(false);

		builder.HasMany(e => e.Outgoing).WithOne(e => e.SourceInventory).HasForeignKey(e => e.SourceInventoryId).IsRequired(false);

		builder.HasMany(e => e.Pricings).WithOne().HasForeignKey(e => e.InventoryId);
		// Auto-include means every query returning an Inventory joins Product and Market without
		// an explicit Include.
		builder.Navigation(e => e.Product).AutoInclude();
		builder.Navigation(e => e.Market).AutoInclude();
	}
	#endregion
}
