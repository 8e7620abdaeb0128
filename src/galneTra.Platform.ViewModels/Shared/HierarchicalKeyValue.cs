using galneTra.Platform.Standard.Constructs;

namespace galneTra.Platform.ViewModels.Shared;

/// <summary>
/// Represents a key-value pair in a hierarchical structure.
/// </summary>
public record HierarchicalKeyValue : Hierarchical<KeyValue>
{

}
