/*
 * Holds the billing provider settings, marked with the Setting attribute; the constructor creates
 * default Paypal and Stripe settings so neither property starts out null.
 */
using galneTra.Platform.Models.Security.Identity.Constants;
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Helpers;

namespace galneTra.Platform.Models.Economat;

[Setting]
public record BillingSetting
{
    public PaypalSetting Paypal { get; set; }

    public StripeSetting Stripe { get; set; }

    public BillingSetting()
    {
        Paypal = new();
        Stripe = new();
    }
}
