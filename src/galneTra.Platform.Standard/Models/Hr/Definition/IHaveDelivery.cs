using galneTra.Platform.Standard.Models.Entities.Rules;

namespace galneTra.Platform.Standard.Models.Hr.Definition;

/// <summary>
/// Represents an entity with Batch ID; the ID of the origin.
/// </summary>
public interface IHaveDelivery<TKey>
{
    /// <summary>
    /// The key type is generic, so BatchId may be non-nullable.
    /// </summary>
    TKey BatchId { get; }
}

public interface IHaveDelivery : IHaveDelivery<long>
{
}
