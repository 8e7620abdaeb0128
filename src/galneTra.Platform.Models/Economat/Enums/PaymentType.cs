/*
 * Tells whether a payment is an installment or a school fee. Installment is 0 and SchoolFee is 1,
 * and both labels are read from Lang.
 */
namespace galneTra.Platform.Models.Economat.Enums;

public enum PaymentType
{
    [System.ComponentModel.DataAnnotations.Display(Description = "Installment", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Installment,
    [System.ComponentModel.DataAnnotations.Display(Description = "School_Fee", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    SchoolFee
}
