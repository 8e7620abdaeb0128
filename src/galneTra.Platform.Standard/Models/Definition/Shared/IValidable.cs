namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that has the ability to self validate immediately.
/// </summary>
public interface IValidable
{
    /// <summary>
    /// Failure is signalled by throwing, not by a return value.
    /// </summary>
    void ValidateAndThrow();
}
