using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.ViewModels.Security.Auditing;

/// <summary>
/// Represents the system's change item model
/// </summary>
/// <seealso cref="Model"/>
public record ChangeItemModel : Model, IHaveName
{
    #region Public Properties
    
    /// <summary>
    /// Gets or sets the name of the assembly
    /// </summary>
    public string AssemblyName { get; set; }

    /// <summary>
    /// Gets or sets the name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the initial
    /// </summary>
    public string Initial { get; set; }

    /// <summary>
    /// Gets or sets the value
    /// </summary>
    public string Value { get; set; }

    #endregion Public Properties
}
