using System.Collections.ObjectModel;

namespace galneTra.Platform.Standard.Models.Shared;

/// <summary>
/// Represents a child that might have grandchildren
/// </summary>
public record Child : HierarchicalModel
{
    /// <summary>
    /// Values are kept in the model's store through Get and Set, not in a field.
    /// </summary>
    public ObservableCollection<GrandChild>? GrandChild
    {
        get => this.Get<ObservableCollection<GrandChild>>();
        set => this.Set(value);
    }
}
