/*
 * The read model adds the principal staff record. It uses new to hide Address and Setting with
 * model types; the base properties still exist under them.
 */
namespace galneTra.Platform.ViewModels.Organizations;

public record OrganizationModel : OrganizationCreateForm
{
    public Hr.Staffs.StaffModel? Principal { get; set; }
    public new Shared.Addresses.AddressModel? Address { get; set; }
    public new Organizations.Settings.Forms.OrganizationSettingModel? Setting { get; set; }
}
