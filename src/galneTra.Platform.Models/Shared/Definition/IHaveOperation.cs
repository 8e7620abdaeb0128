using galneTra.Platform.Models.Communication;

namespace galneTra.Platform.Models.Shared.Definition;

/// <summary>
///     Represents an entity that can be referenced by an operation.
/// </summary>
/// <remarks>
///     - Implementations may be mapped to the database via EF Core; treat this as a navigation
///       property rather than raw data stored inline.
///     - Persistence details (cascade behavior, required/optional, tracking) are configured in
///       Operation.Configure and should not be duplicated here.
///     - When OperationId is null, the entity is considered detached from an operation
///       (or still waiting to be attached).     
/// </remarks>
public interface IHaveOperation<TId>
{
    /// <summary>
    /// Gets or sets the unique identifier for the operation instance.
    /// </summary>
    TId? OperationId { get; set; }

    /// <summary>
    /// Gets or sets the operation instance associated with this entity.
    /// </summary>
    Operation? Operation { get; set; }
}

public interface IHaveOperation : IHaveOperation<long>;
