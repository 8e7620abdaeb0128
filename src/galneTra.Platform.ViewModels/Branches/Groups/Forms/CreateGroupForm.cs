/*
 * Group creation form: adds the owning track's id, an optional preview group id and an admission
 * flag to the update fields.
 */
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Branches.Groups.Forms;

public record CreateGroupForm : UpdateGroupForm
{

    /// <summary>
    /// Поток ID. TrackModel.Id. FK.
    /// </summary>
    public Id TrackId { get; set; }
    /// <summary>
    /// Preview group ID.
    /// </summary>
    public Id? PreviewGroupId { get; set; }
    public bool IsOpenForAdmission { get; set; }
}
