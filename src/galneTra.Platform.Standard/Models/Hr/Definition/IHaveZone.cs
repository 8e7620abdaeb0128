namespace galneTra.Platform.Standard.Models.Hr.Definition;

/// <summary>
/// Represents an entity with a zone.
/// </summary>
public interface IHaveZone<TKey>
{
    /// <summary>
    /// ZoneId is read-only here, and the implementer chooses its key type.
    /// </summary>
    TKey ZoneId { get; }
}
