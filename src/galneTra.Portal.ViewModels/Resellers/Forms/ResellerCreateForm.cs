/*
 * Adds the customer id to the reseller's editable fields.
 */
namespace galneTra.Portal.ViewModels.Resellers.Forms;

public record ResellerCreateForm : ResellerUpdateForm
{
	public long CustomerId { get; set; }
}
