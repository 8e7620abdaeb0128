/*
 * Maps a sales order and its EF Core relations: an optional owner account, an optional one-to-one
 * operation, a reseller and the priced items it contains. Loading an order also loads its
 * reseller, items and operation. Each item auto-includes its pricing, so one query returns the
 * whole priced order.
 */
using System;
using System.Collections.Generic;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Portal.Models.Shared
{
    public class Order:RootEntity<Order>, IHaveNumber, IHaveName, IHaveOperation<long?>, IHaveDescription, IHaveOwner<long?>
    {
        /// <summary>
        /// Foreign key for the relation that Reseller's configuration sets up through its Orders
        /// collection; null leaves the order without a reseller.
        /// </summary>
        public long? ResellerId { get; set; }
        public long? OwnerId { get; set; }
        public long? OperationId { get; set;}
        public string? Name { get; set; }
        public string? Description { get; set; }
        public string? Number { get; set; }
        public DateTimeOffset? InvoiceSentOn { get; set; }
        public OrderChannel Channel { get;set; }

        public virtual Reseller? Reseller { get; set; }
        public virtual Account? Owner { get; set; }
        public virtual Operation? Operation { set; get; }
        public virtual ICollection<OrderItem> Items { get; set; } = new HashSet<OrderItem>();

        public override void Configure(EntityTypeBuilder<Order> builder)
        {
            builder
                .HasOne(e => e.Owner)
                .WithMany()
                .HasForeignKey(e => e.OwnerId)
                .IsRequired(false);

            // The foreign key sits on Order, so each operation belongs to at most one order.
            builder
                .HasOne(e => e.Operation)
                .WithOne()
                .HasForeignKey<Order>(nameof(OperationId))
                .IsRequired(false);

            // By convention the key is OrderItem.OrderId, a non-nullable long, so every item must
            // belong to an order.
            builder
                .HasMany(e => e.Items)
                .WithOne(e => e.Order!);

            builder
                .Navigation(e => e.Reseller)
                .AutoInclude();

            builder
                .Navigation(e => e.Items)
                .AutoInclude();

            builder
                .Navigation(e => e.Operation)
                .AutoInclude();
        }
    }
}
