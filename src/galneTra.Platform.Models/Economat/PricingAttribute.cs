/*
 * Models a named yes/no feature of a pricing, ordered by ListingOrder. Value is a nullable bool,
 * so it has three states: unset, true and false. Equality accepts a base match or a match on every
 * field.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Economat;

public class PricingAttribute : RootEntity<PricingAttribute>, IListingOrder, IHaveName, IHaveDescription
{
    public long PricingId { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public int? ListingOrder { get; set; }

    public bool? Value { get; set; }

    public override bool Equals(PricingAttribute other)
    {
        // A base match alone is enough, so the field checks below only run when the base
        // comparison fails.
        if(base.Equals(other)) return true;

        if(PricingId != other?.PricingId) return false;
        if(Name != other?.Name) return false;
        if(Description != other?.Description) return false;
        if(ListingOrder != other?.ListingOrder) return false;
        if(Value != other?.Value) return false;

        return true;
    }

    // Equality may match on base identity alone or on the fields alone, so only a per-type
    // hash stays consistent with it.
    public override int GetHashCode()
        => typeof(PricingAttribute).GetHashCode();
}
