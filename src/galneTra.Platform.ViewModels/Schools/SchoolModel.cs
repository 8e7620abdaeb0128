/*
 * Carries a school as created through its form, plus the linked address, principal and settings
 * records in full.
 */
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Schools.Forms;
using galneTra.Platform.ViewModels.Schools.Settings;
using galneTra.Platform.ViewModels.Shared.Addresses;

namespace galneTra.Platform.ViewModels.Schools;

/// <summary>
/// Address here hides the form's CreateAddressForm Address, so a CreateSchoolForm-typed reference
/// reads a separate value.
/// </summary>
public record SchoolModel : CreateSchoolForm
{
    // This record holds the actual objects, NOT their IDs.
    // Even though the Form has IDs, this model provides the full data context.
    public AddressModel? Address { get; set; }
    public ViewModels.Hr.Staffs.StaffModel? Principal { get; set; }
    public SchoolSettingModel? Setting { get; set; }
}
