namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that can be enabled.
/// </summary>
public interface ICanBeEnabled
{
    /// <summary>
    /// This is read-only here. How it changes is left to the implementing type.
    /// </summary>
    bool IsEnabled { get; }
}
