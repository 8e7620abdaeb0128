/*
 * Models a sellable price for an inventory item, with an optional Money amount, usage limits,
 * yes/no attributes and linked discounts. Configure maps these relations with Entity Framework
 * Core. It loads the amount, limits and attributes with every query, but discounts only when a
 * query asks for them. StartOn and EndsOn give an optional validity window, and IsEnabled can
 * switch the price off.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Economat;

public class Pricing : RootEntity<Pricing>, IDateRange, IListingOrder, IHaveDescription, IHaveNumber, ICanBeEnabled
{
    #region attributes

    public long InventoryId { get; set; }

    public string Name { get; set; }

    public string SubTitle { get; set; }

    public string Description { get; set; }

    public string Number { get; set; }

    public int Unit { get; set; }

    public long? MaxUnit { get; set; }

    public TimeSpan? TimeSpan { get; set; }

    public int? ListingOrder { get; set; }

    public bool IsEnabled { get; set; }

    public DateTimeOffset? StartOn { get; set; }

    public DateTimeOffset? EndsOn { get; set; }

    #endregion

    #region components

    /// <summary>
    /// Filled from rows whose PricingLimit.PricingId points at this pricing; PricingLimit has no
    /// navigation back to Pricing.
    /// </summary>
    public virtual ICollection<PricingLimit> Limits { get; set; } = new HashSet<PricingLimit>();

    public virtual ICollection<PricingAttribute> Attributes { get; set; } = new HashSet<PricingAttribute>();

    public virtual Money Amount { get; set; }

    public virtual ICollection<Discount> Discounts { get; set; } = new HashSet<Discount>();

    public override void Configure(EntityTypeBuilder<Pricing> builder)
    {
        builder.HasMany(e => e.Limits)
               .WithOne()
               .HasForeignKey(e => e.PricingId);
        builder.HasMany(e => e.Attributes)
               .WithOne()
               .HasForeignKey(e => e.PricingId);
        // The key is a shadow property "AmountId" on the Pricing table, so it has no CLR property
        // here and is nullable, which means a pricing may have no amount.
        builder.HasOne(e => e.Amount)
               .WithOne()
               .HasForeignKey<Pricing>("AmountId")
               .IsRequired(false);
        // Many-to-many with Discount.Pricings through a join table that EF manages; Discounts is
        // not auto-included, so queries must Include it explicitly.
        builder.HasMany(e => e.Discounts)
               .WithMany(e => e.Pricings);
        // Auto-included navigations load on every Pricing query unless the query calls
        // IgnoreAutoIncludes.
        builder.Navigation(e => e.Amount)
               .AutoInclude(true);
        builder.Navigation(e => e.Limits)
               .AutoInclude(true);
        builder.Navigation(e => e.Attributes)
               .AutoInclude(true);
    }

    #endregion
}
