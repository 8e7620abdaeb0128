/*
 * Creation form for a school that adds an owner and an optional new address to the update form's
 * fields.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.ViewModels.Schools.Forms;

public record CreateSchoolForm : UpdateSchoolForm
{
    public Id OwnerId { get; set; }

    // Used to instantiate a new nested child if the client does not provide an existing ID
    public CreateAddressForm? Address { get; set; }
}
