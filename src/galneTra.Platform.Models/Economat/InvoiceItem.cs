/*
 * Models one billable line, optionally tied to a billing plan and a student, with its amount, unit
 * cost and discount each held as a separate Money row and its payments gathered as installments.
 * Configure keeps a decimal shadow property mapped to the "Amount" column, so the Money navigation
 * named Amount is keyed through a different column, AmountId. Each Money navigation is a
 * one-to-one with no inverse side and an optional shadow foreign key, and its delete behavior is
 * NoAction, so removing an item never removes a Money row. Only the three Money navigations are
 * auto-included.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Collections.Generic;

using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;

using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.Models.Hr.Definition;
using galneTra.Platform.Standard.Models.Currencies;

namespace galneTra.Platform.Models.Economat;


/// <summary>
/// Invoice item.
/// </summary>
[Auditable]
[DebuggerDisplay("{Amount.Value}")]
public partial class InvoiceItem : RootEntity<InvoiceItem>
    , IHaveName
    , IHaveNumber
    , IHaveDueDate
    , IHavePlan<long?>
    , IHaveStudent<long?>
    , IHaveDescription
{
    /// <summary>
    /// Gets or sets the value of the <see cref="BillingPlan"/> record identifier.
    /// </summary>
    /// <value>The plan identifier.</value>
    public long? PlanId { get; set; }

    /// <summary>
    /// Gets or sets the value of the <see cref="Student"/> instance identifier.
    /// </summary>
    /// <value>The student identifier.</value>
    public long? StudentId { get; set; }
    public virtual galneTra.Academics.Models.Schools.Student? Student { get; set; }

    /// <summary>
    /// Gets or sets value indicating item name.
    /// </summary>
    /// <value>Item name in local language or null if not set.</value>
    public string? Name { get; set; }

    /// <summary>
    /// Gets or sets value indicating item description.
    /// </summary>
    /// <value>Item description in local language or null if not set.</value>
    public string? Description { get; set; }

    /// <summary>
    /// Gets or sets value indicating the item number.
    /// </summary>
    /// <value>Item number or null.</value>
    public string? Number { get; set; }

    /// <summary>
    /// Gets or sets value indicating item cost.
    /// </summary>
    /// <value>The cost.</value>
    public virtual Money Amount { get; set; }

    /// <summary>
    /// Gets or sets value indicating how many units the item has.
    /// </summary>
    /// <value>The item quanitity or null if not set.</value>
    public int? Quantity { get; set; }

    /// <summary>
    /// Gets or sets value indicating the unit cost.
    /// </summary>
    /// <value>The unit cost.</value>
    public virtual Money UnitCost { get; set; }

    /// <summary>
    /// Gets or sets value indicating item payment due date.
    /// </summary>
    /// <value>The due date.</value>
    public DateTimeOffset? DueOn { get; set; }

    /// <summary>
    /// Gets or sets the value of this item applied <see cref="Money"/> discount.
    /// </summary>
    /// <value>The discount.</value>
    public virtual Money Discount { get; set; }


    /// <summary>
    /// Gets or sets the value of the billing plan.
    /// </summary>
    /// <value>The billing plan.</value>
    [ForeignKey(nameof(PlanId))]
    public virtual BillingPlan Plan { get; set; }


    /// <summary>
    /// Gets or sets the value of the installments.
    /// </summary>
    /// <value>The installments.</value>
    public virtual ICollection<Payment> Installments { get; set; } = new HashSet<Payment>();

    /// <inheritdoc/>
    public override void Configure(EntityTypeBuilder<InvoiceItem> builder)
    {
        //
        // The DB is some months old, thus column rename.
        builder.Property<decimal>("OldAmount")
            .HasColumnName("Amount");

        // Money instances are shared throughout the platform
        // but this can be problematic in EF due to the fact
        // that is not possible to delete the two instances in
        // use by this payment, because as earlier mentioned,
        // thouse instances are shared.
        builder.HasOne(e => e.Amount)
            .WithOne(/* It belongs to nobody. */)
            .HasForeignKey<InvoiceItem>("AmountId")
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);

        // UnitCost follows the same pattern as Amount, with its own optional UnitCostId shadow key
        // and NoAction on delete. The entity does not derive Amount from Quantity times UnitCost
        // or subtract Discount; the three values are stored independently, so code that changes
        // one has to keep the others consistent itself.
        builder.HasOne(e => e.UnitCost)
            .WithOne(/* It belongs to nobody. */)
            .HasForeignKey<InvoiceItem>("UnitCostId")
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);


        // Discount is a third independent Money row with its own DiscountId key; because it is
        // optional, an item without a discount has a null DiscountId and a null Discount.
        builder.HasOne(e => e.Discount)
            .WithOne(/* It belongs to nobody. */)
            .HasForeignKey<InvoiceItem>("DiscountId")
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);

        // The student link is optional and StudentId is nullable, so an item can exist without a
        // student; the student's Fees collection is the inverse side, and StudentId becomes the
        // foreign key by naming convention.
        builder.HasOne(e => e.Student)
            .WithMany(e => e.Fees)
            .IsRequired(false);


        //
        // Set access to installments.


        builder.HasMany(e => e.Installments)
            .WithOne(e => e.Item)
            .IsRequired(false);

        // Auto-including Amount, UnitCost and Discount makes every InvoiceItem query join three
        // Money rows; Student and Installments are loaded only when asked for.
        builder.Navigation(e => e.Amount)
            .AutoInclude();

        builder.Navigation(e => e.UnitCost)
            .AutoInclude();

        builder.Navigation(e => e.Discount)
            .AutoInclude();
    }
}
