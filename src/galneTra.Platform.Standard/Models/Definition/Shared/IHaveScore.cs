namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity with Score; <see cref="double"/> value.
/// </summary>
public interface IHaveScore
{
    /// <summary>
    /// Score is a double, so exact equality comparisons may fail.
    /// </summary>
    double Score { get; }
}
