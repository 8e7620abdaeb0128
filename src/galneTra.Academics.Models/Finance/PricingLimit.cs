using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.Models.Finance;

/// <summary>
/// Represents a limit or constraint that can be applied to a session pricing model, such as user level, age group, or
/// maximum number of participants.
/// </summary>
/// <remarks>A session pricing limit defines conditions under which a particular session pricing model is valid
/// or available. These limits enable fine-grained control over session offerings, allowing providers to specify
/// eligibility based on criteria such as user and user type, age range, or session size. Limits are typically used in
/// conjunction with session pricing models to determine whether a given set of constraints is met for a session
/// offering.</remarks>
public class PricingLimit : RootEntity<PricingLimit>, IHaveDescription, IListingOrder
{
    /// <summary>
    /// Gets or sets the unique identifier of the pricing option associated with this entity.
    /// </summary>
    public long PricingId { get; set; }
    /// <summary>
    /// Gets or sets the name of the entity.
    /// </summary>
    public EntityKind Name { get; set; }
    /// <summary>
    /// Gets or sets the description of the item.
    /// </summary>
    public string? Description { get; set; }
    /// <summary>
    /// Gets or sets the order in which the item appears in a list.
    /// </summary>
    public int? ListingOrder { get; set; }
    /// <summary>
    /// Gets or sets the value associated with this property.
    /// </summary>
    public int? Value { get; set; }
    
    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="other">The object to compare with the current object. Can be null.</param>
    /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
    public override bool Equals(PricingLimit? other)
    {
        if (other is null) return false;
        if (ReferenceEquals(this, other)) return true;

        if (Id > 0 || other.Id > 0)
            return Id == other.Id;

        // Name is an EntityKind, so string.Equals here compares it as an object and not as text;
        // two equal kinds are equal. If only one side has a PricingId, the limits are not equal,
        // which keeps equality consistent with the hash codes.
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
        // A persisted limit hashes by Id, a child of a known pricing by PricingId and kind, and
        // anything else by kind alone.
        if (Id > 0)
            return Id.GetHashCode();

        // Two limits of the same kind under one pricing collide in the ObservableHashSet, so a
        // pricing keeps at most one limit per kind until they are saved.
        if(PricingId > 0)
            return HashCode.Combine(PricingId, Name?.GetHashCode() ?? 0);

        return Name?.GetHashCode() ?? 0;
    }
}
