namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that has a category.
/// </summary>
public interface IHaveCategory
{
    /// <summary>
    /// Represents the entity category.
    /// </summary>
    string? Category { get; }
}
