/*
 * Adds a culture id and hides Culture and DocumentHeader with create-form types. The base and
 * hidden properties both exist, and the static type decides which one code reads.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;

namespace galneTra.Platform.ViewModels.Organizations.Settings.Forms;

public record OrganizationSettingCreateForm : OrganizationSettingUpdateForm
{
    public Id? CultureId { get; set; }
    public new CulturePreferenceCreateForm? Culture { get; set; }
    public new DocumentHeaderCreateForm? DocumentHeader { get; set; }
}
