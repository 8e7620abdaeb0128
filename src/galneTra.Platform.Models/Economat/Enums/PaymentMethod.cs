/*
 * Lists the ways a payment can be made. Each member's Display Description names a property on the
 * Lang resource type, and the label shown for the member is read from that property, not taken
 * from the string itself.
 */
namespace galneTra.Platform.Models.Economat.Enums;

/// <summary>
/// Members are numbered implicitly from Cash at 0 to Others at 8. Inserting a member anywhere but
/// the end shifts the number of every member after it.
/// </summary>
public enum PaymentMethod
{
    [System.ComponentModel.DataAnnotations.Display(Description = "Cash", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Cash,
    [System.ComponentModel.DataAnnotations.Display(Description = "Check", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Check,
    [System.ComponentModel.DataAnnotations.Display(Description = "Transfer", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Transfer,
    /// <summary>
    /// The resource key Bank_Card differs from the member name, so renaming BankCard does not
    /// change how its label is found.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Description = "Bank_Card", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    BankCard,
    [System.ComponentModel.DataAnnotations.Display(Description = "PaypalInvoice", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    PaypalInvoice,
    [System.ComponentModel.DataAnnotations.Display(Description = "StripePayment", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    StripePayment,
    [System.ComponentModel.DataAnnotations.Display(Description = "WesternUnion", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    WesternUnion,
    [System.ComponentModel.DataAnnotations.Display(Description = "MoneyGram", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    MoneyGram,
    [System.ComponentModel.DataAnnotations.Display(Description = "Others", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Others
}
