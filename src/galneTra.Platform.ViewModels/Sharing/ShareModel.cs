using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.ViewModels.Sharing;

/// <summary>
/// Represents a model for sharing a file with specific users or groups.
/// </summary>
public record ShareModel
{
    /// <summary>
    /// Gets or sets the identifier of the file to be shared. If a value is not provided, it will share all the files within the directory.
    /// </summary>
    public Id? FileId { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the directory containing the files to be shared.
    /// </summary>
    public Id? Directory { get; set; }

    /// <summary>
    /// Gets or sets the permission level for the shared file.
    /// </summary>
    public EntityAction Permission { get; set; }

    /// <summary>
    /// Gets or sets the identifiers of the students to share the file with.
    /// </summary>
    public ICollection<Id> Students { get; set; }

    /// <summary>
    /// Gets or sets the identifiers of the staffs to share the file with.
    /// </summary>
    public ICollection<Id> Staffs { get; set; }

    /// <summary>
    /// Gets or sets the identifiers of the groups with whom the file will be shared.
    /// </summary>
    public ICollection<Id> Groups { get; set; }

    /// <summary>
    /// Gets or sets the identifiers of the tracks to share the file with.
    /// </summary>
    public ICollection<Id> Tracks { get; set; }

    /// <summary>
    /// Gets or sets the unique identifiers of the users who have the ability to share the file.
    /// </summary>
    public ICollection<Id> Users { get; set; }
}
