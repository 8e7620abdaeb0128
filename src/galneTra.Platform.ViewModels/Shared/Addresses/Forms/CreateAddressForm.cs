/*
 * Reuses every address field and validation rule of UpdateAddressForm unchanged.
 */
namespace galneTra.Platform.ViewModels.Shared.Addresses.Forms;

public record CreateAddressForm : UpdateAddressForm
{

}
