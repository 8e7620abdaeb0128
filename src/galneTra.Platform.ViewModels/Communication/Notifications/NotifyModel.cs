using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Communication.Notifications;

/// <summary>
/// Represents the communication system model of the system
/// </summary>
/// <seealso cref="Model"/>
public record NotifyModel : Model
{
    #region Public Properties

    /// <summary>
    /// Gets or sets the cause
    /// </summary>
    public NotifyCause Cause { get; set; }

    /// <summary>
    /// Gets or sets the title
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Gets or sets the message
    /// </summary>
    public string Message { get; set; }

    /// <summary>
    /// Gets or sets the path of the identifier
    /// </summary>
    public Id PathId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the tool tip
    /// </summary>
    public bool Tooltip { get; set; }

    /// <summary>
    /// Gets or sets the date added
    /// </summary>
    public string DateAdded { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is seen
    /// </summary>
    public bool IsSeen { get; set; }

    #endregion Public Properties
}
