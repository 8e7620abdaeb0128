/*
 * Records a quantity moving between a source and a target inventory, optionally tied to an order
 * item and an operation. Both inventory keys are nullable, so a movement may have only one side.
 * Configure makes the order item and operation optional. It also auto-includes all four
 * navigations, so loading a stock row always loads its inventories, order item and operation.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Cms.Models.Shared
{
 public class Stock : RootEntity<Stock>, IHaveOperation
 {
  [ForeignKey(nameof(SourceInventoryId))]
  public virtual Inventory SourceInventory { get; set; } = null!;
  public long? SourceInventoryId { get; set; }

  [ForeignKey(nameof(TargetInventoryId))]
  public virtual Inventory TargetInventory { get; set; } = null!;
  public long? TargetInventoryId { get; set; }
  public virtual OrderItem OrderItem { get; set; } = null!;
  public long? OrderItemId { get; set; }

  public virtual Operation Operation { get; set; } = null!;
  public int Quantity { get; set; }

  public override void Configure(EntityTypeBuilder<Stock> builder)
  {
   _ = builder.HasOne(e => e.OrderItem).WithMany().HasForeignKey(e => e.OrderItemId).IsRequired(false);
   // OperationId is not a property of the class, so EF Core keeps it as a shadow property on the
   // Stock table for this one-to-one link.
   _ = builder.HasOne(e => e.Operation).WithOne().HasForeignKey<Stock>("OperationId").IsRequired(false);

   _ = builder.Navigation(e => e.SourceInventory).AutoInclude();
   _ = builder.Navigation(e => e.TargetInventory).AutoInclude();
   _ = builder.Navigation(e => e.OrderItem).AutoInclude();
   _ = builder.Navigation(e => e.Operation).AutoInclude();
  }
 }
}
