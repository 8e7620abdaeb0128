namespace galneTra.Platform.ViewModels.Shared;

/// <summary>
/// Represents a model for a grandchild element in a hierarchical structure.
/// </summary>
public record GrandChild : HierarchicalModel
{

}
