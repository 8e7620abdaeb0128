using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Currencies;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.Models.Finance;

/// <summary>
/// Represents a discount that can be applied to session pricing models.
/// </summary>
/// <remarks>A Discount instance defines the monetary amount, discount percentage, and applicable date range
/// for a session. Discounts may be associated with one or more session pricing models and can be identified by number
/// and name. This class supports equality comparison and hash code generation for use in collections and
/// comparisons.</remarks>
public class Discount : RootEntity<Discount>, IHaveName,
                        IDateRange<DateTimeOffset?>,
                        IHaveDescription, IHaveNumber, ICanBeEnabled
{
    /// <summary>
    /// Gets or sets the name associated with the item.
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Gets or sets the description of the item.
    /// </summary>
    public string? Description { get; set; }
    /// <summary>
    /// Gets or sets the unique number associated with the item.
    /// </summary>
    public string? Number { get; set; }
    /// <summary>
    /// Gets or sets the start date and time for the operation.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }
    /// <summary>
    /// Gets or sets the date and time indicating when the item ends.
    /// </summary>
    public DateTimeOffset? EndsOn { get; set; }
    /// <summary>
    /// Gets or sets the discount percentage.
    /// </summary>
    public double? Percent { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether the item is marked as popular.
    /// </summary>
    /// <remarks>Popular items may be displayed more prominently in user interfaces or included in special
    /// promotions. The definition of "popular" may vary depending on application context, such as number of views,
    /// sales, or user ratings.</remarks>
    public bool IsPopular { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether the feature or item is enabled.
    /// </summary>
    public bool IsEnabled { get; set; }
    /// <summary>
    /// Gets or sets the financial amount associated with this instance.
    /// </summary>
    /// <remarks>The Amount property typically represents a monetary value such as a transaction total, fee,
    /// or balance. Its usage may vary depending on the context of the containing class or operation. Refer to the
    /// documentation of the relevant methods for further details on how the value is interpreted and
    /// processed.</remarks>
    public virtual Money? Amount { get; set; }
    /// <summary>
    /// Gets or sets the discounted monetary amount to be charged after any applicable discounts are applied.
    /// </summary>
    public virtual Money? DiscountedAmount { get; set; }
    /// <summary>
    /// Gets or sets the collection of pricing models associated with this session.
    /// </summary>
    public virtual ObservableHashSet<Pricing> Pricings { get; set; } = [];

    /// <summary>
    /// Configures the entity type for the Discount model in the database context.
    /// </summary>
    /// <remarks>This method configures the relationships with the Amount and DiscountedAmount entities and
    /// enables automatic inclusion of the Amount.</remarks>
    /// <param name="builder">
    /// The builder instance used to configure the entity type for the Discount model.
    /// </param>
    public override void Configure(EntityTypeBuilder<Discount> builder)
    {
        #region Relationships
        // Amount and DiscountedAmount use separate shadow foreign keys, so one discount can point
        // at two distinct Money rows.
        builder.HasOne(e => e.Amount)
               .WithOne()
               .HasForeignKey<Discount>("AmountId")
               .IsRequired(false);
        // DiscountedAmount is not auto-included, so it stays null after a query unless it is
        // requested explicitly.
        builder.HasOne(e => e.DiscountedAmount)
               .WithOne()
               .HasForeignKey<Discount>("DiscountedAmountId")
               .IsRequired(false);
        #endregion

        // Fetch, List, and Query Filter
        builder.Navigation(e => e.Amount)
               .AutoInclude(true);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="other">The object to compare with the current object. Can be null.</param>
    /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
    public override bool Equals(Discount? other)
    {
        if (other is null) return false;
        if (ReferenceEquals(this, other)) return true;

        // Equality has three tiers: Id when either is persisted, then Number when both have one,
        // then the combination of name, amounts and percent.
        if (Id > 0 || other.Id > 0)
            return Id == other.Id;

        // Two unsaved discounts with the same non-blank Number are equal even if their names or
        // amounts differ. Whitespace-only numbers are treated as absent.
        if (!string.IsNullOrWhiteSpace(Number) && !string.IsNullOrWhiteSpace(other.Number))
            return string.Equals(Number, other.Number);

        if (string.Equals(Name, other.Name) &&
            Amount == other.Amount &&
            DiscountedAmount == other.DiscountedAmount &&
            Percent == other.Percent)
            return true;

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
    {
        // Hashing follows the same order as Equals. A discount that gains an Id after saving gets
        // a new hash, so it must be removed from a hash set before saving and added back
        // afterwards.
        if (Id > 0)
            return Id.GetHashCode();

        // The hash uses ordinal comparison to match the ordinal string.Equals used in Equals.
        if (!string.IsNullOrWhiteSpace(Number))
            return StringComparer.Ordinal.GetHashCode(Number);

        return (Name ?? string.Empty).GetHashCode() ^
               (Amount?.GetHashCode() ?? 0) ^
               (DiscountedAmount?.GetHashCode() ?? 0) ^
               (Percent?.GetHashCode() ?? 0);
    }
}
