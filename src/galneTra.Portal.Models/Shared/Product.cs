/*
 * Maps a product stored in the Products table. It holds an enabled flag, links to inventories,
 * deliveries and per-market quotas, and the same fulfilment handler value that IFulfillmentHandler
 * implementations carry.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Portal.Models.Shared
{
    [Table("Products")]
    public class Product:RootEntity<Product>,IHaveNumber,IHaveName, ICanBeEnabled, IHaveDescription
    {
        public string? Name { get; set; }
        public string? Number { get; set; }
        public string? Description { get; set; }   
        public FulfillmentHandler FulfillmentHandler { get; set;}
        public bool IsEnabled { get; set; }
        public virtual ICollection<Inventory> Inventories { get; set; } = new HashSet<Inventory>();

        public virtual ICollection<Delivery> Deliveries { get; set; } = new HashSet<Delivery>();

        public virtual ICollection<ProductQuota> Quotas { get; set; } = new HashSet<ProductQuota>();


        public override void Configure(EntityTypeBuilder<Product> builder)
        {
            // Each delivery points to a product through its ProductId, with no navigation back to
            // the product, and IsRequired(false) makes that link optional.
            builder
                .HasMany(e => e.Deliveries)
                .WithOne()
                .HasForeignKey(e => e.ProductId)
                .IsRequired(false);

            // ProductQuota.ProductId is a non-nullable long, so every quota must belong to a
            // product.
            builder
                .HasMany(e => e.Quotas)
                .WithOne(e => e.Product!)
                .HasForeignKey(e=>e.ProductId);
        }
    }
}
