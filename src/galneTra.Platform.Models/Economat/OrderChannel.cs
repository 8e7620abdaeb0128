/*
 * Lists the channels an order can arrive through, each with a localized description and a fixed
 * integer value.
 */
using System.ComponentModel.DataAnnotations;
using Res = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.Models.Economat;

/// <summary>
/// Sits in the Economat namespace rather than Economat.Enums, so callers import Economat to use it.
/// </summary>
public enum OrderChannel : int
{
    /// <summary>
    /// Values are explicit, so adding members at the end leaves stored numbers unchanged; Default,
    /// at zero, is what an unset field holds.
    /// </summary>
    [Display(Description = "Default", ResourceType = typeof(Res))]
    Default = 0,

    [Display(Description = "Email", ResourceType = typeof(Res))]
    Email = 1,

    [Display(Description = "Phone", ResourceType =  typeof(Res))]
    Phone = 2,

    [Display(Description = "App", ResourceType = typeof(Res))]
    App = 3,

    [Display(Description = "Landing", ResourceType = typeof(Res))]
    Landing = 4,

    [Display(Description = "StripePayment", ResourceType = typeof(Res))]
    StripePayment = 5,

    [Display(Description = "PayPalInvoice", ResourceType = typeof(Res))]
    PayPalInvoice = 6,

    [Display(Description = "Automated", ResourceType = typeof(Res))]
    Automated = 7,

    [Display(Description = "WesternUnion", ResourceType = typeof(Res))]
    WesternUnion = 8
}
