/*
 * Holds sales contact details and is tagged with BusinessSetting as its Setting class type. Every
 * field is optional, and none is checked here.
 */
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting(ClassType = typeof(BusinessSetting))]
public record SalesSetting
{
    #region Public

    public string? Team { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? PartnershipEmail { get; set; }
    public string? SupportEmail { get; set; }

    #endregion
}
