/*
 * Maps one salary line for a staff member, optionally tied to a group and a discipline, with its
 * amount and hourly rate stored as Money entities. A paycheck reaches its salaries through the
 * PaycheckSalaries join, and Paychecks here is the inverse side. Configure maps these
 * relationships and loads group, discipline, amount and hourly rate on every query; paychecks must
 * be included explicitly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Hr;

[Auditable]
public class Salary : RootEntity<Salary>, IHaveName, IHaveGroup<long?>, IHaveStaff, IHaveDiscipline<long?>, IHaveDescription
{
    public long StaffId { get; set; }
    public long? GroupId { get; set; }
    public long? DisciplineId { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// Declared non-nullable, but the relationship is optional, so the property is null when no
    /// AmountId is stored.
    /// </summary>
    public virtual Money Amount { get; set; } = null!;
    public virtual ICollection<Paycheck> Paychecks { get; set; } = new HashSet<Paycheck>();
    public SalaryType SalaryType { get; set; }
    public TimeSpan? Worked { get; set; }
    public double? Percentage { get; set; }
    public virtual Money? HourPay { get; set; }
    
    [ForeignKey( nameof(GroupId) )]
    public virtual Group? Group { get; set; }
    [ForeignKey( nameof(DisciplineId) )]
    public virtual Discipline? Discipline { get; set; }

    public override void Configure(EntityTypeBuilder<Salary> builder)
    {
        // The Amount column stays mapped as the shadow decimal OldAmount, separate from the Money
        // row reached through AmountId.
        builder.Property<decimal>("OldAmount")
            .HasColumnName("Amount");
        
        builder.HasOne(e => e.Amount)
            .WithOne()
            .HasForeignKey<Salary>("AmountId")
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);
        
        // Both Money links use NoAction, so deleting a Money row neither cascades to the salary
        // nor nulls its key.
        builder.HasOne(e => e.HourPay)
            .WithOne()
            .HasForeignKey<Salary>("HourPayId")
            .OnDelete(DeleteBehavior.NoAction)
            .IsRequired(false);
        
        builder.Navigation(e => e.Group).AutoInclude();
        builder.Navigation(e => e.Discipline).AutoInclude();
        builder.Navigation(e => e.Amount).AutoInclude();
        builder.Navigation(e => e.HourPay).AutoInclude();
    }
}
