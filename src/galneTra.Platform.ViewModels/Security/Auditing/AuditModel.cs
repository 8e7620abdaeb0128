using System.Collections.ObjectModel;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.ViewModels.Security.Auditing;

/// <summary>
/// Represents the security information of the system's audit
/// </summary>
/// <seealso cref="Model"/>
public record AuditModel : Model
{
    #region Ctors

    /// <summary>
    /// Initializes a new instance of the <see cref="AuditModel"/> class
    /// </summary>
    public AuditModel() => ChangeSet = new ObservableCollection<ChangeItemModel>();

    #endregion Ctors

    #region Public Properties

    /// <summary>
    /// Gets or sets the school identifier
    /// </summary>
    public Id SchoolId { get; set; }

    /// <summary>
    /// Gets or sets the name of the user
    /// </summary>
    public string UserName { get; set; }

    /// <summary>
    /// Gets or sets the author
    /// </summary>
    public string Author { get; set; }

    /// <summary>
    /// Gets or sets the entity
    /// </summary>
    public EntityKind Entity { get; set; }

    /// <summary>
    /// Gets or sets the entity action
    /// </summary>
    public EntityAction EntityAction { get; set; }

    /// <summary>
    /// Gets or sets the state
    /// </summary>
    public ActionState State { get; set; }

    /// <summary>
    /// Gets or sets the entity identifier
    /// </summary>
    public Id EntityId { get; set; }

    /// <summary>
    /// Gets or sets the owner identifier
    /// </summary>
    public Id? OwnerId { get; set; }

    /// <summary>
    /// Gets or sets the change set
    /// </summary>
    public ObservableCollection<ChangeItemModel> ChangeSet { get; set; }

    #endregion Public Properties
}
