/*
 * Declares the payment create form with exactly the update form's members.
 */
namespace galneTra.Portal.ViewModels.Payments.Forms;

public record PortalPaymentCreateForm : PortalPaymentUpdateForm;
