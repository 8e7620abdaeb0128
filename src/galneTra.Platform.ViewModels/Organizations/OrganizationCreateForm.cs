/*
 * Extends the organization update form with an optional parent id and settings. It hides the
 * inherited Address with a create-form type, so code typed as the base type still reads the base
 * Address.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Settings.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;

namespace galneTra.Platform.ViewModels.Organizations;

public record OrganizationCreateForm : OrganizationUpdateForm
{
    public Id? ParentId { get; set; } = default!;
    public new AddressCreateForm? Address { get; set; }
    public OrganizationSettingCreateForm? Setting { get; set; }
}
