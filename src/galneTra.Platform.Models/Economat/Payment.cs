/*
 * Models a money movement that can settle an invoice item installment, a paycheck or an order,
 * paid into a bank account by a chosen method, and tracks its state together with paid and
 * refunded times. The entity does not update PaidOn or RefundedOn when State changes; they are
 * separate values. The Table attribute fixes the table name to "Payments". Configure adds shadow
 * properties for a decimal "Amount" column and for student, staff and school identifiers that have
 * no CLR property, so they are reached only through EF.Property or the change tracker. Amount is a
 * separate Money row keyed by an optional AmountId shadow column and auto-included in every query.
 */
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Academics.Models.Hr;
using galneTra.Platform.Models.Finance.Settings;
using galneTra.Platform.Standard.Models.Currencies;

namespace galneTra.Platform.Models.Economat;

/// <summary>
/// Represents a monetary operation, e.g. moving money from one account to another.
/// </summary>
[Auditable]
[Table(
    /* Both Payment and Deposit were resolved to the same table, thus resulting in 
     * duplicate errors.
     */ name: "Payments")]
public partial class Payment : RootEntity<Payment>
    , IHaveBankAccount<long?>
    , IHaveDescription
    , IHaveName
    , IHaveNumber
    , IHaveOwner<long?>
{
    /// <summary>
    /// Gets or sets the value of the bank account identifier.
    /// </summary>
    /// <value>The bank account identifier.</value>
    public long? BankAccountId { get; set; }

    /// <summary>
    /// Gets or sets the value of the paycheck identifier.
    /// </summary>
    /// <value>The paycheck identifier.</value>
    public long? PaycheckId { get; set; }

    /// <summary>
    /// Gets or sets the value of the invoice item.
    /// </summary>
    /// <value>The item identifier.</value>
    public long? ItemId { get; set; }

    /// <summary>
    /// Gets or sets the value of the order identifier.
    /// </summary>
    /// <value>The order identifier.</value>
    public long? OrderId { get; set; }

    /// <summary>
    /// Gets or sets the value of the owner identifier.
    /// </summary>
    /// <value>The account identifier.</value>
    public long? OwnerId { get; set; }

    public virtual Account? Owner { get; set; }

    /// <summary>
    /// Gets or sets the value of the payment name.
    /// </summary>
    /// <value>Payment name or null if not set.</value>
    public string? Name { get; set; }

    /// <summary>
    /// Gets or sets the value of the payment description.
    /// </summary>
    /// <value>Payment description or null if not set.</value>
    public string? Description { get; set; }

    /// <summary>
    /// Gets or sets the value of the reference number.
    /// </summary>
    /// <value>Reference number or null.</value>
    public string? Number { get; set; }

    /// <summary>
    /// Gets or sets the value of the local language text indicating who is going to pay.
    /// </summary>
    /// <value>Payment issuer or null if not set.</value>
    public string? IsPaidBy { get; set; }

    /// <summary>
    /// Gets or sets the current value of the payment state.
    /// </summary>
    /// <value>Operation state.</value>
    public ActionState State { get; set; }

    /// <summary>
    /// Gets or sets the value indicatinig the time the payment state changed to paid.
    /// </summary>
    /// <value>The date payment was made</value>
    public DateTimeOffset? PaidOn { get; set; }

    /// <summary>
    /// Gets ors sets the value indicating the time the payment state changed 
    /// to refunded.
    /// </summary>
    /// <value>The refund date.</value>
    public DateTimeOffset? RefundedOn { get; set; }

    /// <summary>
    /// Gets or sets the value of the <see cref="PaymentMethod"/>.
    /// </summary>
    /// <value>The method.</value>
    public PaymentMethod Method { get; set; }

    /// <summary>
    /// Gets or sets the value of the payment destination bank account.
    /// </summary>
    /// <value><see cref="BankAccount"/> instance.</value>
    public virtual BankAccount BankAccount { get; set; }


    /// <summary>
    /// Gets or sets the value of the payment amount.
    /// </summary>
    /// <value>The payment amount.</value>
    [Column("NewAmount")]
    public virtual Money Amount { get; set; }

    /// <summary>
    /// Gets or sets value of the payment invoice item.
    /// </summary>
    /// <value>The invoice item.</value>
    [ForeignKey(nameof(ItemId))]
    public virtual InvoiceItem Item { get; set; }

    /// <summary>
    /// Gets or sets the value of paycheck.
    /// </summary>
    /// <value>Paycheck or null.</value>
    [ForeignKey(nameof(PaycheckId))]
    public virtual Paycheck Paycheck { get; set; }

    /// <summary>
    /// Gets or sets the value of the deposit transfers.
    /// </summary>
    /// <value><see cref="ICollection{BankTransfer}"/> instance.</value>
    public virtual ICollection<BankTransfer> Transfers { get; set; } = new HashSet<BankTransfer>();

    /// <summary>
    /// Gets or sets the value of the stripe payment details.
    /// </summary>
    /// <value>The stripe details.</value>
    public virtual StripePaymentDetails StripeDetails { get; set; }

    /// <summary>
    /// Gets or sets the value of the payment method details.
    /// </summary>
    /// <value><see cref="PayPalInvoiceDetails"/> reference.</value>
    public virtual PayPalInvoiceDetails PayPalDetails { get; set; }

    /// <summary>
    /// Gets or sets the value of the bank deposit details.
    /// </summary>
    /// <value><see cref="BankDepositDetails"/> instance.</value>
    public virtual BankDepositDetails BankDetails { get; set; }

    /// <inheritdoc/>
    public override void Configure(EntityTypeBuilder<Payment> builder)
    {
        //
        // Modifying payment to work payments with more than one hundred million.

        //
        // The old Amount column in DB is a string aftetr the changes, thus column 
        // rename.
        builder.Property<decimal>("OldAmount")
             .HasColumnName("Amount");

        //
        // Add formally removed properties

        //
        // Reference to the associated student. The associated student is the student who
        // is going to use the module, e.ms. Elearning payments.
        builder.Property<long?>("StudentId");

        //
        // Some payments can be made on the behalf of the staff, e.g. an item that needs
        // to be purchased.
        builder.Property<long?>("StaffId");

        //
        // None school related payments.
        builder.Property<long?>("SchoolId");

        //
        // Set relationship with account.
        builder.HasOne(e => e.Owner)
            .WithMany()
            .HasForeignKey(e => (object)e.OwnerId!)
            .IsRequired(false);

        // Money instances are shared throughout the platform
        // but this can be problematic in EF due to the fact
        // that is not possible to delete the two instances in
        // use by this payment, because as earlier mentioned,
        // thouse instances are shared.
        builder.HasOne(e => e.Amount)
            .WithOne(/* It belongs to nobody. */)
            .HasForeignKey<Payment>("AmountId")
            .IsRequired(false);

        // Each provider detail is an owned type, so it has no DbSet of its own, is saved and
        // deleted together with its Payment, and is loaded with the Payment without an Include.
        // Declaring a long shadow property named Id gives the owned type a key of its own, since
        // the details classes, such as PayPalInvoiceDetails with only InvoiceId and CustomerId,
        // declare no key property. No delete behavior is set for Amount above, unlike InvoiceItem,
        // so EF Core's default for an optional relationship applies there.
        builder.OwnsOne(
                e => e.StripeDetails,
                e => e.Property(typeof(long), "Id"));

        // Payments can also be made via the bank system.
        builder.OwnsOne(
                e => e.BankDetails,
                e => e.Property(typeof(long), "Id"));

        // PayPalDetails holds the PayPal invoice and customer identifiers as nullable strings;
        // like the Stripe and bank details it is owned, so it cannot be queried or saved on its
        // own, only through its Payment.
        builder.OwnsOne(
            e => e.PayPalDetails,
            e => e.Property(typeof(long), "Id"));

        //
        // Set access to the amount so it can always be included in the query.
        builder.Navigation(e => e.Amount)
            .AutoInclude();
    }
}
