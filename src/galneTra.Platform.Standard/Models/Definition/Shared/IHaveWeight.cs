namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that has a weight.
/// </summary>
/// <typeparam name="TWeight"></typeparam>
public interface IHaveWeight<TWeight>
{
    /// <summary>
    /// The implementer chooses the weight type, and the weight is writable.
    /// </summary>
    TWeight Weight { get; set; }
}
