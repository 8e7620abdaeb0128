/*
 * Records a transfer from a source bank account to a target, with an optional operation and the
 * payments it moves. Configure declares these links, blocks cascading deletes, and loads both
 * accounts and the operation with every transfer.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Models.Finance.Settings;
using galneTra.Platform.Standard.Models.Definition;

namespace galneTra.Platform.Models.Economat;

[Auditable]
public class BankTransfer(

) : RootEntity<BankTransfer>(
), ITransfer<BankAccount>,
   IHaveOperation<long?>,
   IHaveDescription
{
    public long SourceId { get; set; }
    public long TargetId { get; set; }
    public long? OperationId { get; set; }
    public string? Description { get; set; }

    public virtual BankAccount? Source { get; set; }
    public virtual BankAccount? Target { get; set; }

    public virtual Operation? Operation { get; set; }

    public virtual ICollection<Payment> Items { get; set; } = new HashSet<Payment>();

    public override void Configure(EntityTypeBuilder<BankTransfer> builder)
    {
        // Both keys point at BankAccount with NoAction, so an account used by any transfer cannot
        // be deleted.
        builder.HasOne(e => e.Source)
               .WithMany()
               .HasForeignKey(e => e.SourceId)
               .OnDelete( Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction );

        builder.HasOne(e => e.Target)
               .WithMany()
               .HasForeignKey(e => e.TargetId)
               .OnDelete( Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction );

        // As a one-to-one link keyed by OperationId on this table, a transfer may lack an
        // operation, but two transfers cannot share one.
        builder.HasOne(e => e.Operation)
               .WithOne()
               .HasForeignKey<BankTransfer>(e=>e.OperationId)
               .IsRequired(false);

        // Pairs with Payment.Transfers, and its join rows go to BankTransferItems, so one payment
        // may belong to several transfers.
        builder.HasMany(e => e.Items)
               .WithMany(e => e.Transfers)
               .UsingEntity(e => e.ToTable("BankTransferItems" ) );

        builder.Navigation(e => e.Source)
               .AutoInclude();

        builder.Navigation(e => e.Target)
               .AutoInclude();

        builder.Navigation( e => e.Operation )
               .AutoInclude();
    }
}
