using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that is published.
/// </summary>
public interface IHavePublished
{
    /// <summary>
    /// Represents entity published state
    /// </summary>
    bool IsPublished { get; }
}
