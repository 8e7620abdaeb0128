using System.Collections.ObjectModel;

namespace galneTra.Platform.Standard.Models.Shared;

/// <summary>
/// A search item with its children, for trees two or three levels deep.
/// </summary>
public record HierarchicalModel : SearchModel
{
    public ObservableCollection<Child>? Children
    {
        get => this.Get<ObservableCollection<Child>>();
        set => this.Set(value);
    }
}

/// <summary>
/// The leaf of a HierarchicalModel tree.
/// </summary>
public record GrandChild : SearchModel;
