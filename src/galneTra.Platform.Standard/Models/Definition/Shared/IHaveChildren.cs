using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that has parents and children, hierarchical data structure.
/// </summary>
public interface IHaveChildren
{
    long? ParentId { get; set; }
}

public interface IHaveChildren<TSelf> : IHaveChildren
{
    TSelf? Parent { get; set; }

    /// <summary>
    /// Null means the collection is not set, which differs from an empty set. ObservableHashSet
    /// comes from EF Core change tracking.
    /// </summary>
    ObservableHashSet<TSelf>? Children { get; set; }
}
