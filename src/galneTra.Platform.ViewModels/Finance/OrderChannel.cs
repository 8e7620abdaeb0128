/*
 * Lists the channels an order can come through, each with a Display description naming a Lang
 * resource that holds its localized label.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard;

namespace galneTra.Platform.ViewModels.Finance;

public enum OrderChannel
{
    /// <summary>
    /// No explicit values: numbers follow declaration order from Default = 0 to StripeSubscription
    /// = 9, so inserting or reordering members changes the number of every later one.
    /// </summary>
    [Display(Description = "Default" , ResourceType = typeof(Lang))]
    Default               ,
    [Display(Description = "Email" , ResourceType = typeof(Lang))]
    Email                 ,
    [Display(Description = "Phone" , ResourceType = typeof(Lang))]
    Phone                 ,
    [Display(Description = "App" , ResourceType = typeof(Lang))]
    App                   ,
    [Display(Description = "Landing" , ResourceType = typeof(Lang))]
    Landing               ,
    [Display(Description = "StripePayment" , ResourceType = typeof(Lang))]
    StripePayment         ,
    [Display(Description = "PayPalInvoice" , ResourceType = typeof(Lang))]
    PayPalInvoice         ,
    [Display(Description = "Automated" , ResourceType = typeof(Lang))]
    Automated             ,
    [Display(Description = "WesternUnion" , ResourceType = typeof(Lang))]
    WesternUnion          ,
    [Display(Description = "StripeSubscription" , ResourceType = typeof(Lang))]
    StripeSubscription    
}
