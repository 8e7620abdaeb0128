/*
 * Ties a product to a market, given as a culture preference, and to quota details. Loading a quota
 * also loads its market and details.
 */
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Portal.Models.Shared
{
    public class ProductQuota:RootEntity<ProductQuota>
    {
        public long ProductId { get; set; }
        public long MarketId { get; set; }
        public long DetailsId { get; set; }

        public virtual Product? Product { get; set; }
        public virtual CulturePreference? Market { get; set; }
        public virtual QuotaDetails? Details { get; set; }


        public override void Configure(EntityTypeBuilder<ProductQuota> builder)
        {
            builder
                .HasOne(e => e.Market)
                .WithMany()
                .HasForeignKey(nameof(MarketId))
                .IsRequired(false);

            // One-to-one with the key on ProductQuota, so each details row serves at most one
            // quota.
            builder
                .HasOne(e => e.Details)
                .WithOne()
                .HasForeignKey<ProductQuota>(e=>e.DetailsId)
                .IsRequired(false);

            builder
                .Navigation(e => e.Market)
                .AutoInclude();

            builder
                .Navigation(e => e.Details)
                .AutoInclude();
        }
    }
}
