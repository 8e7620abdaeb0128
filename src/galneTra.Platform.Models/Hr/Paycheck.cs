/*
 * Maps a paycheck issued to a staff member and ties together the salaries it covers, its total as
 * a Money entity, and an optional payment. Configure sets the column mappings and relationships.
 * It also makes every paycheck query load its staff, payment and total automatically, while
 * salaries must be included explicitly.
 */
using System;
using System.Collections.Generic;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Hr;

[Auditable]
public partial class Paycheck : RootEntity<Paycheck>, IHaveName, IHaveStaff, IHavePayment<long?>
{
    public long StaffId { get; set; }
    public long? PaymentId { get; set; }
    public string? Name { get; set; }
    public DateTimeOffset? PayDay { get; set; }
    public virtual ICollection<Salary> Salaries { get; set; } = new HashSet<Salary>();
    public virtual Money Total { get; set; } = null!;
    public virtual Payment? Payment { get; set; }

    public override void Configure(EntityTypeBuilder<Paycheck> builder)
    {
        // Keeps the Total column mapped as a shadow decimal property named OldTotal, while the
        // Total navigation is stored through the separate TotalId key.
        builder.Property<decimal>("OldTotal")
            .HasColumnName("Total");
        
        builder.HasOne(e => e.Total)
            .WithOne()
            .HasForeignKey<Paycheck>("TotalId")
            .IsRequired(false);
        
        // One-to-one with Payment, with the key held in this table. NoAction means deleting a
        // payment neither cascades to the paycheck nor clears PaymentId.
        builder.HasOne(e => e.Payment)
            .WithOne(e => e.Paycheck)
            .HasForeignKey<Paycheck>(e => e.PaymentId)
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);

        // Many-to-many through the PaycheckSalaries join table. Its SalariesId and PaychecksId
        // rows are not removed when a salary or a paycheck is deleted.
        builder.HasMany(e => e.Salaries)
            .WithMany(e => e.Paychecks)
            .UsingEntity("PaycheckSalaries", e =>
            {
                e.HasOne(typeof(Salary))
                    .WithMany()
                    .HasForeignKey("SalariesId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired(false);
                    
                e.HasOne(typeof(Paycheck))
                    .WithMany()
                    .HasForeignKey("PaychecksId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired(false);
            });
        
        builder.Navigation(e => e.Staff).AutoInclude();
        builder.Navigation(e => e.Payment).AutoInclude();
        builder.Navigation(e => e.Total).AutoInclude();
    }
}
