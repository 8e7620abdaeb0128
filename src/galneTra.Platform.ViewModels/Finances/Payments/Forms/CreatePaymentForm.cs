/*
 * Payment creation form that adds links to a school, bank account, owner, paycheck and item, plus
 * an amount, on top of the editable payment fields. Only SchoolId is non-nullable; the other links
 * may stay unset.
 */
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.IdentityAccess;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Finances.Payments.Forms;

public record CreatePaymentForm : UpdatePaymentForm
{
    public Id SchoolId { get; set; }
    
    public Id? BankAccountId { get; set; }
    
    public Id? OwnerId { get; set; }

    public Id? PaycheckId { get; set; }
    
    public Id? ItemId { get; set; }
    
    public MoneyModel Amount
    {
        // Amount is stored through the base Get/Set with null passed as the fallback, even though
        // the property type is non-nullable.
        get => Get<MoneyModel>(nameof(Amount), null!);
        set => Set(value, nameof(Amount));
    }
    
}
