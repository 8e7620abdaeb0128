/*
 * Maps a sellable product to the Products table and links it to its inventories, deliveries and
 * per-market quotas. Configure sets up two of these links. Deliveries point back through a
 * ProductId that may be null. Each quota points back through the non-nullable ProductId on
 * ProductQuota.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Cms.Models.Shared
{
 [Table("Products")]
 public class Product : RootEntity<Product>, IHaveNumber, IHaveName, ICanBeEnabled, IHaveDescription
 {
   public virtual ICollection<Inventory> Inventories { get; set; } = new HashSet<Inventory>();
   public virtual ICollection<Delivery> Deliveries { get; set; } = new HashSet<Delivery>();
   public virtual ICollection<ProductQuota> Quotas { get; set; } = new HashSet<ProductQuota>();

   public string Name { get; set; } = null!;
   public string Number { get; set; } = null!;
   public string? Description { get; set; }
   /// <summary>
   /// Holds the same FulfillmentHandler enum that IFulfillmentHandler implementations expose as
   /// their Fulfillment property.
   /// </summary>
   public FulfillmentHandler FulfillmentHandler { get; set; }
   public bool IsEnabled { get; set; }

   public override void Configure(EntityTypeBuilder<Product> builder)
   {
    // WithOne() has no argument because Delivery has no navigation back to the product, and
    // IsRequired(false) allows deliveries with no product.
    _ = builder.HasMany(e => e.Deliveries).WithOne().HasForeignKey(e => e!.ProductId).IsRequired(false);
    _ = builder.HasMany(e => e.Quotas).WithOne(e => e.Product!).HasForeignKey(e => e.ProductId);
   }
 }
}
