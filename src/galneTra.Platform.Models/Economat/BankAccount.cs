/*
 * Defines a bank account held by one staff member, with a settlement flag and the payments booked
 * on it. Configure stops deletes from cascading and loads the staff with every account.
 */
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Economat;

[Auditable]
public partial class BankAccount(

) : RootEntity<BankAccount>(
), IHaveStaff<long>,
   IHaveName,
   IHaveDescription,
   IHaveNumber
{
    public long StaffId { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Number { get; set; }
    public bool IsSettlement { get; set; }

    public virtual ICollection<Payment> Entries { get; set; } = new HashSet<Payment>();

    public override void Configure(EntityTypeBuilder<BankAccount> builder)
    {
        // With NoAction, a staff member who still has accounts cannot be deleted until those
        // accounts are gone.
        builder.HasOne(e => e.Staff)
               .WithMany()
               .HasForeignKey(e => e.StaffId)
               .OnDelete(DeleteBehavior.NoAction );

        // Payment.BankAccountId is optional, so a payment can exist without an account. An account
        // cannot be deleted while payments still reference it.
        builder.HasMany(e => e.Entries)
               .WithOne(e => e.BankAccount)
               .HasForeignKey(e => e.BankAccountId)
               .OnDelete( DeleteBehavior.NoAction )
               .IsRequired(false);

        builder.Navigation( e => e.Staff )
               .AutoInclude();
    }
}
