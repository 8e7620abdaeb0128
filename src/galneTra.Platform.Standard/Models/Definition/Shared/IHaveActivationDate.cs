namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that has an activation date.
/// </summary>
public interface IHaveActivationDate
{
    /// <summary>
    /// Null means that no activation date is recorded.
    /// </summary>
    public DateTimeOffset? ActivatedOn { get; }
}
