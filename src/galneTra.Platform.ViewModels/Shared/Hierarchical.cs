using galneTra.Platform.Standard.Models;
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Shared;

/// <summary>
/// Represents a hierarchical structure with a value and child elements.
/// </summary>
/// <typeparam name="TModel">The type of the value.</typeparam>
public record Hierarchical<TModel> : Model
{
    /// <summary>
    /// Gets or sets the value of a property.
    /// </summary>
    public TModel Value { get; set; }

    /// <summary>
    /// Gets or sets the children contained in this entity.
    /// </summary>
    public ObservableCollection<TModel> Children { get; set; }

    /// <summary>
    /// Constructs a new instance of the Hierarchical class.
    /// </summary>
    public Hierarchical() => Children = new ObservableCollection<TModel>();
}

/// <summary>
/// Represents a hierarchical model with recursive child-parent relationships.
/// </summary>
/// <typeparam name="TModel">The type of the model.</typeparam>
/// <typeparam name="TChildModel">The type of the child model.</typeparam>
public record Hierarchical<TModel, TChildModel> where TChildModel : TModel
{
    /// <summary>
    /// Gets or sets the value of the entity.
    /// </summary>
    public TModel Value { get; set; }

    /// <summary>
    /// Gets or sets the collection of children entities.
    /// </summary>
    public ObservableCollection<Hierarchical<TChildModel>> Children { get; set; }

    /// <summary>
    /// Constructs a new instance of the Hierarchical class.
    /// </summary>
    public Hierarchical() => Children = new ObservableCollection<Hierarchical<TChildModel>>();
}

/// <summary>
/// Represents a hierarchical model with three levels of children.
/// </summary>
/// <typeparam name="TModel">The type of the main model.</typeparam>
/// <typeparam name="TChildModel">The type of the child models.</typeparam>
/// <typeparam name="TGrandChildModel">The type of the grandchild models.</typeparam>
public record Hierarchical<TModel, TChildModel, TGrandChildModel> : Hierarchical<TModel, TChildModel> where TChildModel : Hierarchical<TChildModel, TGrandChildModel>, TModel where TGrandChildModel : TChildModel
{
    /// <summary>
    /// Gets or sets the collection of children elements.
    /// </summary>
    public ObservableCollection<TChildModel> Children { get; set; }

    /// <summary>
    /// Constructs a new instance of the Hierarchical class.
    /// </summary>
    public Hierarchical() => Children = new ObservableCollection<TChildModel>();
}
