/*
 * Maps one line of an order: a quantity of a pricing, optionally bounded by start and end dates.
 * The pricing is loaded whenever the item is.
 */
using System;
using galneTra.Academics.Models.Finance;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Portal.Models.Shared
{
    public class OrderItem: RootEntity<OrderItem>, IHaveName, IHaveNumber, IHaveDescription, IDateRange<DateTimeOffset?>
    {
        public long PricingId { get; set; }
        public long OrderId { get; set; }   
        public string? Name { get; set; }
        public string? Number { get; set; }
        public string? Description { get; set; }
        public int Quantity { get; set; }   
        public DateTimeOffset? StartOn { get; set; }
        public DateTimeOffset? EndsOn { get; set; }

        public virtual Pricing? Pricing { get; set; }
        public virtual Order? Order { get; set; }

        public override void Configure(EntityTypeBuilder<OrderItem> builder)
        {
            // Fetches or creates the index on Number, then removes it and adds a non-unique one,
            // so lookups by Number stay indexed while several items may share a number.
            builder
                .Metadata
                .RemoveIndex(builder.HasIndex(nameof(Number))
                .IsUnique().Metadata.Properties);

            builder
                .HasIndex(nameof(Number));

            builder
                .Navigation(e=>e.Pricing)
                .AutoInclude();
        }
    }
}
