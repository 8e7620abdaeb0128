/*
 * Defines one line of an invoice and its EF Core mapping. A line holds a quantity together with a
 * unit cost and an amount, and each of the two is stored as its own optional Money row.
 */
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Finance.Payments;

[Display(Name = nameof(Lang.InvoiceLine), Description = nameof(Lang.InvoiceLineDescription), ResourceType = typeof(Lang))]
public class InvoiceLine : RootEntity<InvoiceLine>,
    IDescribable,
    IHaveNumber,
    IHaveName,
    IHaveDescription
{
    #region Properties

    /// <summary>
    /// This is the foreign key to the owning invoice, and the relationship is configured in
    /// Invoice.Configure. Because it is a non-nullable long, every line requires an invoice.
    /// </summary>
    public long InvoiceId { get; set; }
    public string? Name { get; set; }
    public string? Number { get; set; }
    public string? Description { get; set; }
    public virtual Money? UnitCost { get; set; }
    public int? Quantity { get; set; }
    public virtual Money? Amount { get; set; }

    #endregion Properties

    #region Methods

    public override void Configure(EntityTypeBuilder<InvoiceLine> builder)
    {
        // Amount and UnitCost map to two distinct shadow keys, AmountId and UnitCostId, so the two
        // Money rows never share a column. Both are optional, and both are auto-included in every
        // query.
        builder.HasOne(e => e.Amount)
            .WithOne()
            .HasForeignKey<InvoiceLine>(nameof(Amount) + nameof(RootEntity<InvoiceLine>.Id))
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);
        builder.HasOne(e => e.UnitCost)
            .WithOne()
            .HasForeignKey<InvoiceLine>(nameof(UnitCost) + nameof(RootEntity<InvoiceLine>.Id))
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);
        builder.Navigation(e => e.Amount)
            .AutoInclude();
        builder.Navigation(e => e.UnitCost)
            .AutoInclude();
    }

    #endregion Methods
}
