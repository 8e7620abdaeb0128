/*
 * Settings read model that pairs the creation form with full culture and academic preference
 * records.
 */
using galneTra.Platform.ViewModels.Schools.Settings.Forms;
using galneTra.Platform.ViewModels.Shared.CulturePreferences;

namespace galneTra.Platform.ViewModels.Schools.Settings;

public record SchoolSettingModel : CreateSchoolSettingForm
{
    public CulturePreferenceModel? Culture { get; set; }
    public AcademicPreferenceModel? Academic { get; set; }
}
