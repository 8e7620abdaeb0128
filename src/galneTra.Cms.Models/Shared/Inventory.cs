/*
 * Entity for a stock inventory of one product in one market, with an optional owning account, its
 * pricings, and the stocks moving into and out of it. Configure wires the owner, market and
 * pricing links. It pairs Incoming and Outgoing with a stock's target and source inventories, and
 * auto-includes Product and Market whenever an inventory is loaded.
 */
using System.ComponentModel.DataAnnotations.Schema;

using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using static galneTra.Platform.Standard.Models.Processing.ActionState;

namespace galneTra.Cms.Models.Shared;

public class Inventory :
    RootEntity<Inventory>,
    IHaveNumber,
    IHaveDescription,
    IHaveOwner
{
    public long ProductId { get; set; }
    public long? OwnerId { get; set; }
    public long MarketId { get; set; }
    public string Number { get; set; } = default!;
    public string Description { get; set; } = default!;
    public int Unit { get; set; } = default!;
    public int? Quantity { get; set; } = default!;

    public virtual Product Product { get; set; } = default!;
    [ForeignKey(nameof(OwnerId))]
    public virtual Account? Owner { get; set; }
    public virtual CulturePreference? Market { get; set; }

    public override void Configure(EntityTypeBuilder<Inventory> builder)
    {
        builder.HasOne(e => e.Owner).WithMany()
            .HasForeignKey(e => e.OwnerId)
            .IsRequired(false);
        builder.HasOne(e => e.Market).WithMany()
            .HasForeignKey(e => e.MarketId);
        builder.HasMany(e => e.Pricings)
            .WithOne()
            .HasForeignKey(e => e.InventoryId)
            .IsRequired(false);

        // A Stock row links to two inventories. These calls, together with the InverseProperty
        // attributes, pair TargetInventory with Incoming and SourceInventory with Outgoing. A move
        // between two inventories therefore shows up in one's Outgoing and the other's Incoming.
        builder.HasMany(e => e.Incoming)
            .WithOne(e => e.TargetInventory)
            .HasForeignKey(e => e.TargetInventoryId)
            .IsRequired(false);
        builder.HasMany(e => e.Outgoing)
            .WithOne(e => e.SourceInventory)
            .HasForeignKey(e => e.SourceInventoryId)
            .IsRequired(false);

        builder.HasMany(e => e.Pricings).WithOne()
            .HasForeignKey(e => e.InventoryId);
        // Every Inventory query loads Product and Market as well, unless the query ignores
        // auto-includes.
        builder.Navigation(e => e.Product).AutoInclude();
        builder.Navigation(e => e.Market).AutoInclude();
    }

    [InverseProperty(nameof(Stock.TargetInventory))]
    public virtual ICollection<Stock> Incoming { get; set; } = new HashSet<Stock>();
    [InverseProperty(nameof(Stock.SourceInventory))]
    public virtual ICollection<Stock> Outgoing { get; set; } = new HashSet<Stock>();
    public virtual ICollection<Pricing> Pricings { get; set; } = new HashSet<Pricing>();
}
