using galneTra.Platform.Standard.Models;

namespace galneTra.Portal.ViewModels.Payments.Forms
{
    /// <summary>
    /// Update form for a portal payment.
    /// </summary>
    public record PortalPaymentUpdateForm : Model
    {
    }
}
