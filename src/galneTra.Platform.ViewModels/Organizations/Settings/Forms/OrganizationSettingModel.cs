/*
 * Organization setting read model adding culture preferences and a document header; nothing here
 * assigns them, so they stay unset until a caller does.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Shared.CulturePreferences;

namespace galneTra.Platform.ViewModels.Organizations.Settings.Forms
{
    public record OrganizationSettingModel : OrganizationSettingCreateForm
    {
        public CulturePreferenceModel Culture { get; set; }

        public DocumentHeaderModel DocumentHeader { get; set; }
    }
}
