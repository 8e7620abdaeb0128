/*
 * Adds creation-time group settings to the update form: the track id, an optional preview group
 * id, and whether the group is open for admission.
 */
#nullable enable

using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Branches.Groups.Forms;

public record GroupCreateForm : GroupUpdateForm
{
    public Id TrackId { get; set; }
    public Id? PreviewGroupId { get; set; }
    public bool IsOpenForAdmission { get; set; } 
}
