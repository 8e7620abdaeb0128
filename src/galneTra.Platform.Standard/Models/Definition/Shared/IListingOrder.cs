namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that has a listing order.
/// </summary>
public interface IListingOrder
{
    /// <summary>
    /// Represents entity order within listing.
    /// </summary>
    int? ListingOrder { get; }
}
