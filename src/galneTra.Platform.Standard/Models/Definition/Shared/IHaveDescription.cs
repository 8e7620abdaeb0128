namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that has a description.
/// </summary>
public interface IHaveDescription
{
    /// <summary>
    /// Represents an entity description.
    /// </summary>
    string? Description { get; }
}
