namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents a source that can be refreshed.
/// </summary>
public interface IRefresh
{
    /// <summary>
    /// Refresh is synchronous, with no cancellation token and no result to observe.
    /// </summary>
    void Refresh();
}
