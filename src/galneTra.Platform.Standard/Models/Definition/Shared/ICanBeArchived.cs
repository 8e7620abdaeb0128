namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that can be archived.
/// </summary>
public interface ICanBeArchived
{
    /// <summary>
    /// ArchivedOn has no setter here. Only ArchivedBy can be written through this interface.
    /// </summary>
    DateTimeOffset? ArchivedOn { get; }
    
    long? ArchivedBy { get; set; }
}
