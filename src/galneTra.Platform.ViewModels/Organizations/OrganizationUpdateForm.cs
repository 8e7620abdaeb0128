/*
 * Holds the editable organization fields: name, description, motto, a logo id, a principal id and
 * an address. The create form and the model extend it.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;

namespace galneTra.Platform.ViewModels.Organizations;

public record OrganizationUpdateForm : Model, IHaveName, IHaveLogo
{
    public long? PrincipalId { get; set; } = default!;
    public Id? LogoId { get; set; }

    /// <summary>
    /// Valid names are 2 to 100 characters long; a one-letter name such as "A" fails validation.
    /// </summary>
    [Display(Name = "Name")]
    [StringLength(100, MinimumLength = 2)]
    public string Name { get; set; } = default!;

    public string Description { get; set; } = default!;
    public string Motto { get; set; } = default!;
    /// <summary>
    /// Starts as an empty address form, so it is not null unless set to null.
    /// </summary>
    public AddressUpdateForm? Address { get; set; } = new();
}
