namespace galneTra.Platform.Models.Calendar.Definition;

/// <summary>
///     Represents an entity that has a recurrence rule.
/// </summary>
public interface IHaveRRule
{
    /// <summary>
    ///     Gets the recurrence rule.
    /// </summary>
    RRule RRule { get; }
}
