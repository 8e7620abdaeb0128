/*
 * Lists payment methods; unlike the other enums here, the labels use Display Name rather than
 * Description, each naming a Lang resource key.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard;

namespace galneTra.Platform.ViewModels.Finance;

public enum PaymentMethod
{
    [Display(Name = "Cash"             , ResourceType = typeof(Lang))]
    Cash                        ,
    [Display(Name = "OrangeMoney"      , ResourceType = typeof(Lang))]
    OrangeMoney                 ,
    [Display(Name = "MtnMoney"         , ResourceType = typeof(Lang))]
    MtnMoney                    ,
    [Display(Name = "PaypalInvoice"    , ResourceType = typeof(Lang))]
    PaypalInvoice               ,
    [Display(Name = "StripePayment"    , ResourceType = typeof(Lang))]
    StripePayment               ,
    [Display(Name = "WesternUnion"     , ResourceType = typeof(Lang))]
    WesternUnion                ,
    [Display(Name = "MoneyGram"        , ResourceType = typeof(Lang))]
    MoneyGram                   ,
    [Display(Name = "Wave"             , ResourceType = typeof(Lang))]
    Wave                        ,
    [Display(Name = "Check"            , ResourceType = typeof(Lang))]
    Check                       ,
    [Display(Name = "Transfer"         , ResourceType = typeof(Lang))]
    Transfer                    ,
    /// <summary>
    /// The resource key Bank_Card is spelled differently from the member name BankCard, so renaming
    /// one does not rename the other.
    /// </summary>
    [Display(Name = "Bank_Card"        , ResourceType = typeof(Lang))]
    BankCard                    ,
    [Display(Name = "Paystack"         , ResourceType = typeof(Lang))]
    Paystack                    ,
    [Display(Name = "Others"           , ResourceType = typeof(Lang))]
    Others                      ,

    // Methods the desktop's payment forms offer beside the ones above.
    Zelle,
    /// <summary>
    /// Zelle and MobileWallet carry no Display attribute, so no Lang key is tied to them; numbered
    /// by position, Cash is 0, Others 12, Zelle 13 and MobileWallet 14.
    /// </summary>
    MobileWallet,
}
