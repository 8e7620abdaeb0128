namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that has a due date.
/// </summary>
public interface IHaveDueDate
{
    /// <summary>
    /// Represents an entity scheduled completion date(DueDate)
    /// </summary>
    DateTimeOffset? DueOn { get; }
}
