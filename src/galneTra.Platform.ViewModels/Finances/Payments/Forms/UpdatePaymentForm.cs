/*
 * Editable payment fields: name, description, payer, payment date, method, bank and transfer
 * number. Every field except PaidOn is read and written through the base model's Get/Set calls,
 * keyed by the property name via nameof. Create forms inherit these fields.
 */
using System.Diagnostics.CodeAnalysis;
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Finances.Payments.Forms;

public record UpdatePaymentForm :
    Standard.Models.Model, IHaveDescription
{
    public string? Name
    {
        get => Get<string?>(nameof(Name), null);
        set => Set(value, nameof(Name));
    }
    
    public string? Description
    {
        get => Get<string?>(nameof(Description), null);
        set => Set(value, nameof(Description));
    }
    
    public string? IsPaidBy
    {
        get => Get<string?>(nameof(IsPaidBy), null);
        set => Set(value, nameof(IsPaidBy));
    }
    
    /// <summary>
    /// PaidOn is a plain auto-property, so unlike its siblings it never passes through the base Set
    /// call.
    /// </summary>
    public DateTime? PaidOn { get; set; }
    
    public PaymentMethod Method
    {
        // Until it is set, Method reads as the enum's default value.
        get => Get<PaymentMethod>(nameof(Method), default);
        set => Set(value, nameof(Method));
    }
    
    public string? Bank
    {
        get => Get<string?>(nameof(Bank), null);
        set => Set(value, nameof(Bank));
    }
    
    public string? TransferNumber
    {
        get => Get<string?>(nameof(TransferNumber), null);
        set => Set(value, nameof(TransferNumber));
    }
}
