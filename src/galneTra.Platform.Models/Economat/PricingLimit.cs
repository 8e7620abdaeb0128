/*
 * Models a per-pricing cap keyed by EntityKind. Value is a nullable number. Equality looks only at
 * the owning pricing and the kind.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Economat;

public class PricingLimit : RootEntity<PricingLimit>, IHaveDescription, IListingOrder
{
    public long PricingId { get; set; }

    public EntityKind Name { get; set; }

    public string Description { get; set; }

    public int? ListingOrder { get; set; }

    public int? Value { get; set; }

    public override bool Equals(PricingLimit other)
    {
        // Apart from the reference check, two limits with the same PricingId and Name are equal.
        // Description, ListingOrder and Value are ignored, so limits that differ only in Value
        // compare equal.
        if(ReferenceEquals(this, other)) return true;

        if(PricingId != other?.PricingId) return false;
        if(Name != other?.Name) return false;

        return true;
    }


    public override int GetHashCode()
        => HashCode.Combine(PricingId, Name);
}
