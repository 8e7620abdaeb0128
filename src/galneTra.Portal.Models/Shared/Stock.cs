/*
 * Records a movement of a quantity from a source inventory to a target inventory. It can be tied
 * to the order item behind it and to one operation. Loading a stock pulls in both inventories, the
 * order item with its pricing, and the operation.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Portal.Models.Shared
{
    public class Stock : RootEntity<Stock>, IHaveOperation<long?>
    {
        /// <summary>
        /// Both inventory keys are nullable, so a movement may lack either end.
        /// </summary>
        public long? SourceInventoryId { get; set; }
        public long? TargetInventoryId { get; set; }
        public long? OrderItemId { get; set; }
        public long? LocalServerId { get; set; }
        public long? OperationId { get; set; }
        public int Quantity { get; set; }

        [ForeignKey(nameof(SourceInventoryId))]
        public virtual Inventory? SourceInventory { get; set; }

        [ForeignKey(nameof(TargetInventoryId))]
        public virtual Inventory? TargetInventory { get; set; }
        public virtual OrderItem? OrderItem { get; set; }
        public virtual Operation? Operation { set; get; }

        public override void Configure(EntityTypeBuilder<Stock> builder)
        {
            // Many stock rows may point at the same order item, so one item can be served by
            // several movements.
            builder
                .HasOne(e => e.OrderItem)
                .WithMany()
                .HasForeignKey(e => e.OrderItemId)
                .IsRequired(false);

            // The key is on Stock, so each operation belongs to at most one stock row.
            builder
                .HasOne(e => e.Operation)
                .WithOne()
                .HasForeignKey<Stock>(nameof(OperationId))
                .IsRequired(false);

            builder
                .Navigation(e => e.SourceInventory)
                .AutoInclude();

            builder
                .Navigation(e => e.TargetInventory)
                .AutoInclude();

            builder
                .Navigation(e => e.OrderItem)
                .AutoInclude();

            builder
                .Navigation(e => e.Operation)
                .AutoInclude();
        }

        /// <summary>
        /// Two stocks are equal only when the base comparison holds and their source inventory,
        /// order item and quantity match.
        /// </summary>
        public override bool Equals(Stock? other)
        {
            return base.Equals(other)
                   && SourceInventoryId == other?.SourceInventoryId
                   && OrderItemId == other?.OrderItemId
                   && Quantity == other?.Quantity;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), SourceInventoryId, OrderItemId, Quantity);
        }
    }
}
