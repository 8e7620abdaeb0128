/*
 * Defines a transfer of payments from one account book to another, with its EF Core mapping. A
 * transfer references a source book and a target book and may be tied to an operation. It groups
 * payments through a many-to-many join table, and its amount is not stored but summed from those
 * payments in memory.
 */
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.ViewModels;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Finance.Payments;

[Display(Name = nameof(Lang.PaymentTransfer), Description = nameof(Lang.PaymentTransferDescription), ResourceType = typeof(Lang))]
[Auditable]
public class PaymentTransfer : RootEntity<PaymentTransfer>,
    ITransfer<AccountBook>,
    IHaveOperation<long?>,
    IHaveDescription
{
    #region Properties

    public long SourceId { get; set; }
    public long TargetId { get; set; }
    public long? OperationId { get; set; }
    public string? Description { get; set; }

    #endregion Properties

    #region Relationships

    public virtual AccountBook? Source { get; set; }
    public virtual AccountBook? Target { get; set; }
    public virtual Operation? Operation { get; set; }
    /// <summary>
    /// The Amount below sums only the payments loaded into this set. Items is not auto-included, so
    /// for a transfer read without including Items, the sum runs over an empty set.
    /// </summary>
    public virtual ObservableHashSet<Payment> Items { get; set; } = [];

    /// <summary>
    /// The sum of the payments the transfer moves.
    /// </summary>
    [NotMapped]
    public Money? Amount => Items.Sum(e => e.Amount);

    #endregion Relationships

    #region Methods

    public override void Configure(EntityTypeBuilder<PaymentTransfer> builder)
    {
        // Source and Target are two separate foreign keys to the AccountBook table, each with no
        // inverse navigation and NoAction on delete, so removing an account book does not delete
        // transfers by cascade.
        builder.HasOne(e => e.Source).WithMany().HasForeignKey(e => e.SourceId).OnDelete(DeleteBehavior.NoAction);
        builder.HasOne(e => e.Target).WithMany().HasForeignKey(e => e.TargetId).OnDelete(DeleteBehavior.NoAction);
        // OperationId is nullable and the relationship is one-to-one, so an operation backs at
        // most one transfer.
        builder.HasOne(e => e.Operation)
            .WithOne()
            .HasForeignKey<PaymentTransfer>(e => e.OperationId)
            .IsRequired(false);
        // Payments and transfers link through the PaymentTransferItems join table, so one payment
        // may appear in several transfers.
        builder.HasMany(e => e.Items)
            .WithMany(e => e.Transfers)
            .UsingEntity(e => e.ToTable("PaymentTransferItems"));
        builder.Navigation(e => e.Source).AutoInclude();
        builder.Navigation(e => e.Target).AutoInclude();
        builder.Navigation(e => e.Operation).AutoInclude();
    }

    #endregion Methods
}
