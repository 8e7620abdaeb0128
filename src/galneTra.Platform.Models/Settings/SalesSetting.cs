/*
 * Sales team contact details, read as a configuration section nested under the business section.
 * Every value is optional and stays null when unset.
 */
using galneTra.Platform.Models.Settings.Definition;

#nullable enable
namespace galneTra.Platform.Models.Settings;

/// <summary>
/// The section path is the parent's section followed by ":Sales", taken from the file name with
/// "Setting" removed.
/// </summary>
[Setting(parent: typeof(BusinessSetting))]
public record SalesSetting
{
    public string? Team { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? PartnershipEmail { get; set; }
    public string? SupportEmail { get; set; }
}
