using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.Models.Finance;

/// <summary>
/// Represents an attribute that can be applied to a pricing model in a booking session context.
/// </summary>
public class PricingAttribute : RootEntity<PricingAttribute>,
                                IListingOrder, IHaveName, IHaveDescription
{
    /// <summary>
    /// Gets or sets the ID of the pricing model associated with this pricing attribute.
    /// </summary>
    public long PricingId { get; set; }
    /// <summary>
    /// Gets or sets the name associated with the item.
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Gets or sets the description of the item.
    /// </summary>
    public string? Description { get; set; }
    /// <summary>
    /// Gets or sets the order in which the item appears in a list.
    /// </summary>
    public int? ListingOrder { get; set; }
    /// <summary>
    /// Gets or sets the boolean value associated with the attribute.
    /// </summary>
    public bool? Value { get; set; }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="other">The object to compare with the current object. Can be null.</param>
    /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
    public override bool Equals(PricingAttribute? other)
    {
        if (other is null) return false;

        if (ReferenceEquals(this, other)) return true;

        // When either attribute is persisted, Id decides equality. When both only share a parent,
        // the name must be unique within that pricing.
        if (Id > 0 || other.Id > 0)
            return Id == other.Id;

        // If only one side has a PricingId, the PricingId values differ and the attributes are not
        // equal, which keeps equality consistent with the hash codes.
        if (PricingId > 0 || other.PricingId > 0)
            return PricingId == other.PricingId &&
                string.Equals(Name, other.Name, StringComparison.Ordinal);

        return string.Equals(Name, other.Name, StringComparison.Ordinal);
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
        if (Id > 0)
            return Id.GetHashCode();

        // Name is folded in as an int, so a null name and an empty name hash the same way.
        if(PricingId > 0)
            return HashCode.Combine(PricingId, (Name ?? string.Empty).GetHashCode());

        return (Name ?? string.Empty).GetHashCode();
    }
}
