/*
 * Defines the invoice entity and its EF Core mapping. An invoice belongs to an account book, may
 * follow a payment plan and may sit under a parent invoice, and it holds its lines and the
 * payments made as installments. Configure links the amount, installments and lines, while the
 * payment-plan side of the relationship is configured from PaymentPlan.
 */
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Finance.Payments.Shared;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Finance.Payments;

[Display(Name = nameof(Lang.Invoice), Description = nameof(Lang.InvoiceDescription), ResourceType = typeof(Lang))]
[DebuggerDisplay("{" + nameof(Amount) + "." + nameof(Amount.Value) + "}")]
[Auditable]
public class Invoice : RootEntity<Invoice>,
    IDescribable,
    IHaveNumber,
    IHaveName,
    IHaveDescription,
    IHaveDueDate,
    IHaveAccountBook,
    IHaveAccountBook<long>,
    IHaveChildren<Invoice>,
    IHavePaymentPlan<long?>
{
    #region Properties

    public string? Name { get; set; }

    public string? Number { get; set; }
    public string? Description { get; set; }
    public string? Footer { get; set; }
    public long AccountBookId { get; set; }
    public long? PaymentPlanId { get; set; }
    public DateTimeOffset? DueOn { get; set; }
    public long? ParentId { get; set; }

    #endregion Properties

    #region Relationships

    public virtual Money? Amount { get; set; }
    public virtual AccountBook? AccountBook { get; set; }
    public virtual PaymentPlan? PaymentPlan { get; set; }
    public virtual Invoice? Parent { get; set; }
    /// <summary>
    /// Collections start as empty ObservableHashSet instances, so items can be added to a new
    /// invoice before it is saved, with no null check.
    /// </summary>
    public virtual ObservableHashSet<Invoice> Children { get; set; } = [];
    public virtual ObservableHashSet<Payment> Installments { get; set; } = [];
    public virtual ObservableHashSet<InvoiceLine> Lines { get; set; } = [];

    #endregion Relationships

    #region Methods

    public override void Configure(EntityTypeBuilder<Invoice> builder)
    {
        // The amount is a separate Money row keyed by a shadow property whose name is built by
        // concatenation, "Amount" + "Id" giving "AmountId". IsRequired(false) keeps that key
        // nullable, and NoAction leaves referencing invoices untouched when the Money row is
        // deleted.
        builder.HasOne(e => e.Amount)
            .WithOne()
            .HasForeignKey<Invoice>(nameof(Amount) + nameof(RootEntity<Invoice>.Id))
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);
        builder.HasMany(e => e.Installments)
            .WithOne(e => e.Invoice);
        // Lines have no navigation back to the invoice, so a line is linked either through this
        // collection or by setting its InvoiceId.
        builder.HasMany(e => e.Lines)
            .WithOne()
            .HasForeignKey(e => e.InvoiceId);
        // Amount is loaded with every invoice query unless auto-includes are ignored.
        builder.Navigation(e => e.Amount)
            .AutoInclude();
    }

    #endregion Methods
}
