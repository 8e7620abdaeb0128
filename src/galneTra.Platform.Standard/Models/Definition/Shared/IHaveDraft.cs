namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that is a draft.
/// </summary>
public interface IHaveDraft
{
    /// <summary>
    /// Draft state is read-only through this interface.
    /// </summary>
    bool IsDraft { get; }
}
