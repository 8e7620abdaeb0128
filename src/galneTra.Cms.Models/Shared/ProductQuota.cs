/*
 * Ties one product to one market (a CulturePreference) and to a QuotaDetails row, stored as its
 * own root entity. Configure maps the market as many-to-one and the details as one-to-one, keys
 * on the quota. It also auto-includes both, so any query that loads a quota also loads its
 * market and details without an explicit Include.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace galneTra.Cms.Models.Shared
{
 public class ProductQuota : RootEntity<ProductQuota>
 {
  public virtual Product Product { get; set; } = null!;
  /// <summary>
  /// This is the key that Product.Configure uses for its Quotas collection, so every quota row
  /// refers to exactly one product.
  /// </summary>
  public long ProductId { get; set; }

  public virtual CulturePreference Market { get; set; } = null!;
  public long MarketId { get; set; }

  public virtual QuotaDetails Details { get; set; } = null!;
  public long DetailsId { get; set; }

  public override void Configure(EntityTypeBuilder<ProductQuota> builder)
  {
   // The foreign key is named by string through nameof, and WithMany() is empty because
   // CulturePreference has no navigation back to the quota.
   _ = builder.HasOne(e => e.Market).WithMany().HasForeignKey(nameof(MarketId)).IsRequired(false);
   _ = builder.HasOne(e => e.Details).WithOne().HasForeignKey<ProductQuota>(e => e.DetailsId).IsRequired(false);

   _ = builder.Navigation(e => e.Market).AutoInclude();
   _ = builder.Navigation(e => e.Details).AutoInclude();
  }
 }
}
