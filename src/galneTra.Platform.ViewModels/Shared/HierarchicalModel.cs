/*
 * Gives each tree node a list of Child nodes; Child and GrandChild inherit this record, so every
 * level can nest further.
 */
using galneTra.Platform.Models.Shared;
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models.Shared;

namespace galneTra.Platform.ViewModels.Shared;

/// <summary>
/// Represents a hierarchical model that includes a collection of child models.
/// </summary>
public record HierarchicalModel : SearchModel
{
    /// <summary>
    /// Represents a collection of child nodes.
    /// </summary>
    public ObservableCollection<Child> Children { get; set; }

    /// <summary>
    /// Constructs a new instance of the HierarchicalModel class.
    /// </summary>
    public HierarchicalModel()
    {
        // Starts the list empty rather than null, so callers can add children directly.
        Children = new ObservableCollection<Child>();
    }
}
