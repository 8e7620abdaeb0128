using galneTra.Platform.Models.Shared;
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Shared;

/// <summary>
/// Represents a child model with a grand child.
/// </summary>
public record Child : HierarchicalModel
{
    /// <summary>
    /// The grand child of the class.
    /// </summary>
    public ObservableCollection<GrandChild> GrandChild { get => Get(defaultValue: (ObservableCollection<GrandChild>)null); set => Set(value); }
}
