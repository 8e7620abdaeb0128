using galneTra.Platform.Standard.Extensions;
using Humanizer;
using galneTra.Platform.Standard.Models.Currencies;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.Models.Finance;

/// <summary>
/// Represents the pricing structure and related metadata for a session, service, or product.
/// </summary>
/// <remarks>The Pricing class encapsulates information about the cost, unit, duration, and availability of a
/// session or service, including date ranges during which the pricing is valid. It also provides settings related to
/// localization and limits on duration or quantity. This class is typically used to define or retrieve pricing details
/// for booking, rental, or subscription scenarios.</remarks>
[Display(Name = nameof(R.Pricing),
         Description = nameof(R.Pricing_refers_to_the_process_of_determining_the_value_or_cost_of_a_product_or_service__often_based_on_factors_such_as_production_costs__market_demand__and_competition_),
         ResourceType = typeof(R))]
public class Pricing : RootEntity<Pricing>,
                       IDateRange<DateTimeOffset?>,
                       IHaveDescription, IListingOrder, IHaveNumber, ICanBeEnabled
{

    /// <summary>
    /// Gets or sets the identifier of the associated inventory item.
    /// </summary>
    public long InventoryId { get; set; }
    /// <summary>
    /// Gets or sets the name of the item.
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Gets or sets the subtitle of the item.
    /// </summary>
    public string? SubTitle { get; set; }
    /// <summary>
    /// Gets or sets the description of the item.
    /// </summary>
    public string? Description { get; set; }
    /// <summary>
    /// Gets or sets the unique number associated with the item.
    /// </summary>
    public string? Number { get; set; }
    /// <summary>
    /// Gets or sets the unit to charge for this pricing option.
    /// </summary>
    public int Unit { get; set; }
    /// <summary>
    /// Gets or sets the maximum unit.
    /// </summary>
    public long? MaxUnit { get; set; }
    /// <summary>
    /// Gets or sets the estimated duration to complete this service, if applicable.
    /// </summary>
    public TimeSpan? TimeSpan { get; set; }
    /// <summary>
    /// Gets or sets the order in which the item appears in a list.
    /// </summary>
    public int? ListingOrder { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether the feature or item is enabled.
    /// </summary>
    public bool IsEnabled { get; set; }
    /// <summary>
    /// Gets or sets the start date and time for the operation.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }
    /// <summary>
    /// Gets or sets the date and time indicating when the item ends.
    /// </summary>
    public DateTimeOffset? EndsOn { get; set; }
    /// <summary>
    /// Gets or sets the financial amount associated with this instance.
    /// </summary>
    /// <remarks>The Amount property typically represents a monetary value such as a transaction total, fee,
    /// or balance. Its usage may vary depending on the context of the containing class or operation. Please refer to
    /// the documentation of related methods or members for details on how the value is interpreted and
    /// processed.</remarks>
    public virtual Money? Amount { get; set; }

    /// <summary>
    /// Gets or sets the collection of limits associated with the current session.
    /// </summary>
    public virtual ObservableHashSet<PricingLimit> Limits { get; set; } = [];
    /// <summary>
    /// Gets or sets the collection of attributes associated with the current session.
    /// </summary>
    public virtual ObservableHashSet<PricingAttribute> Attributes { get; set; } = [];
    /// <summary>
    /// Gets or sets the collection of discounts associated with the current session.
    /// </summary>
    public virtual ObservableHashSet<Discount> Discounts { get; set; } = [];

    /// <summary>
    /// Configures the entity type for the pricing model in the database context.
    /// </summary>
    /// <remarks>This method configures the relationships with limits, attributes, amount and discounts, and
    /// enables automatic inclusion of the amount, limits and attributes when the entity is fetched or listed. It is
    /// typically called by Entity Framework Core during model creation and should not be invoked directly.</remarks>
    /// <param name="builder">The builder instance used to configure the Pricing entity type's mapping, relationships, and constraints.</param>
    public override void Configure(EntityTypeBuilder<Pricing> builder)
    {
        // Limits and attributes are one-to-many through their own PricingId column, and WithOne()
        // is empty because neither child class has a navigation back to Pricing.
        builder.HasMany(e => e.Limits)
               .WithOne()
               .HasForeignKey(e => e.PricingId);
        // PricingAttribute carries only the foreign key value, so loading an attribute never
        // brings its Pricing with it.
        builder.HasMany(e => e.Attributes)
               .WithOne()
               .HasForeignKey(e => e.PricingId);
        // The AmountId foreign key is a shadow property on the Pricing table, so a pricing row
        // owns at most one Money row and that row is not shared with other pricings.
        builder.HasOne(e => e.Amount)
               .WithOne()
               .HasForeignKey<Pricing>("AmountId")
               .IsRequired(false);
        // Many-to-many with Discount.Pricings, so EF Core creates the join table; a discount can
        // cover several pricings.
        builder.HasMany(e => e.Discounts)
               .WithMany(e => e.Pricings);
        // Fetch, List, and Query Filter
        builder.Navigation(e => e.Amount)
               .AutoInclude(true);
        // Limits and attributes are auto-included on every query of Pricing, so each fetch also
        // loads the child rows; Discounts are not auto-included and must be loaded explicitly.
        builder.Navigation(e => e.Limits)
               .AutoInclude(true);
        builder.Navigation(e => e.Attributes)
               .AutoInclude(true);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="other">The object to compare with the current object. Can be null.</param>
    /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
    public override bool Equals(Pricing? other)
    {
        if (other is null) return false;
        if (ReferenceEquals(this, other)) return true;

        // Once both sides are persisted, different Ids mean the pricings are unequal.
        if (Id > 0 && other.Id > 0 && Id != other.Id)
            return false;

        // Otherwise, two pricings count as equal when inventory, unit,
        // duration, amount, name and number all match. Amount is compared with ==, so its result
        // depends on how Money defines that operator.
        if (InventoryId == other.InventoryId &&
            Unit == other.Unit &&
            TimeSpan == other.TimeSpan &&
            Amount == other.Amount &&
            string.Equals(Name, other.Name) &&
            string.Equals(Number, other.Number))
            return true;

        // A persisted pricing and an unsaved one with identical fields fall through to here when
        // their fields differ, and are unequal.
        return false;
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <remarks>The hash code is calculated using the current values of several properties. The hash code
    /// may change if any of these properties are modified. This method is suitable for use in hash-based collections
    /// such as dictionaries and hash sets.</remarks>
    /// <returns>An integer hash code derived from the values of all relevant properties of this instance.</returns>
    public override int GetHashCode()
        => InventoryId.GetHashCode() ^
           Unit.GetHashCode() ^
           TimeSpan.GetHashCode() ^
           (Amount?.GetHashCode() ?? 0) ^
           (Name ?? string.Empty).GetHashCode() ^
           (Number ?? string.Empty).GetHashCode();

    /// <summary>
    /// The price text (contact text without an amount, free text at zero, else the amount per interval)
    /// or the lower-cased interval the price runs for (empty without a paid amount).
    /// </summary>
    public string ToString(TriggerType trigger) => trigger switch
    {
        TriggerType.LifeSpan => Amount == null || Amount.Value == 0 ? string.Empty : TimeSpan?.ToTimeInterval().Humanize().ToLower() ?? string.Empty,
        _ => Amount == null ? R.Contact_us : Amount.Value == 0 ? R.Free : $"{Amount}{(TimeSpan == null ? string.Empty : "/" + TimeSpan.Value.ToTimeInterval().Humanize().ToLower())}",
    };
}
