/*
 * Defines a payment entity and its EF Core mapping. A payment is recorded against an account book,
 * may be an installment of an invoice, may be grouped into transfers, and carries
 * provider-specific details for Stripe, PayPal, bank deposit or Paystack. The invoice and transfer
 * relationships are configured from Invoice and PaymentTransfer, and Configure here maps the
 * amount and the provider details.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Finance.Payments.Shared;
using galneTra.Platform.Models.Finance.Settings;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Finance.Payments;

[Display(Name = nameof(Lang.Payment), Description = nameof(Lang.PaymentDescription), ResourceType = typeof(Lang))]
[Auditable]
public class Payment : RootEntity<Payment>,
    IDescribable,
    IHaveNumber,
    IHaveName,
    IHaveDescription,
    IHaveAccountBook,
    IHaveAccountBook<long>
{
    #region Properties

    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Number { get; set; }
    public string? IsPaidBy { get; set; }
    public long AccountBookId { get; set; }
    /// <summary>
    /// This key is nullable, so a payment can exist without an invoice. By naming convention it
    /// serves as the foreign key of the Invoice.Installments relationship.
    /// </summary>
    public long? InvoiceId { get; set; }
    public ActionState? State { get; set; }
    public DateTimeOffset? DueOn { get; set; }
    public DateTimeOffset? PaidOn { get; set; }
    public DateTimeOffset? RefundedOn { get; set; }
    public PaymentMethod? Method { get; set; }
    public int? Quantity { get; set; }

    #endregion Properties

    #region Relationships

    public virtual StripePaymentDetails? StripeDetails { get; set; }
    public virtual PayPalInvoiceDetails? PayPalDetails { get; set; }
    public virtual BankDepositDetails? BankDetails { get; set; }
    public virtual PaystackPaymentDetails? PaystackDetails { get; set; }
    public virtual Money? Amount { get; set; }
    public virtual Money? UnitCost { get; set; }
    public virtual AccountBook? AccountBook { get; set; }
    public virtual Invoice? Invoice { get; set; }
    /// <summary>
    /// Filled through the many-to-many join table that PaymentTransfer.Configure sets up.
    /// </summary>
    public virtual ObservableHashSet<PaymentTransfer> Transfers { get; set; } = [];

    #endregion Relationships

    #region Methods

    public override void Configure(EntityTypeBuilder<Payment> builder)
    {
        // As with Invoice, the amount is a separate Money row keyed by the shadow property
        // AmountId. No delete behaviour is set here, so the EF Core default for an optional
        // relationship applies.
        builder.HasOne(e => e.Amount)
            .WithOne()
            .HasForeignKey<Payment>(nameof(Amount) + nameof(RootEntity<Payment>.Id))
            .IsRequired(false);
        // Each provider's details are owned by the payment, so they have no lifetime of their own
        // and are loaded whenever the payment is. Each owned type is given a long property named
        // Id.
        builder.OwnsOne(e => e.StripeDetails, e => e.Property<long>(nameof(Id)));
        builder.OwnsOne(e => e.BankDetails, e => e.Property<long>(nameof(Id)));
        builder.OwnsOne(e => e.PayPalDetails, e => e.Property<long>(nameof(Id)));
        builder.OwnsOne(e => e.PaystackDetails, e => e.Property<long>(nameof(Id)));
        builder.Navigation(e => e.Amount).AutoInclude();
    }

    #endregion Methods
}
