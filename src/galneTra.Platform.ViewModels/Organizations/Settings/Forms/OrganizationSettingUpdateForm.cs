/*
 * Groups an organization's optional culture preference and document header forms, and is the base
 * of the settings create form.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;

namespace galneTra.Platform.ViewModels.Organizations.Settings.Forms;

public record OrganizationSettingUpdateForm : Model
{
    public CulturePreferenceUpdateForm? Culture { get; set; }
    public DocumentHeaderUpdateForm? DocumentHeader { get; set; }
}
