/*
 * Defines a salary line for one staff member, optionally tied to a group and a discipline, with an
 * amount, a salary type, worked time, a percentage and an hourly pay. Amount and HourPay are
 * separate Money entities, loaded with every query along with the group and discipline. Paychecks
 * link back through the many-to-many set configured on Paycheck, and the two computed totals count
 * the paychecks that list this salary.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Hr.Definition;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;

namespace galneTra.Academics.Models.Hr
{
    [Auditable]
    public class Salary : RootEntity<Salary>, IHaveName, IHaveGroup<long?>, IHaveStaff, IHaveStaff<long>, IHaveDiscipline<long?>, IHaveDescription
    {
        public override void Configure(EntityTypeBuilder<Salary> builder)
        {
            // As with Paycheck's OldTotal, the decimal column named Amount stays mapped through
            // the OldAmount shadow property, while Amount becomes a navigation with the AmountId
            // shadow key.
            _ = builder.Property<decimal>("OldAmount").HasColumnName(nameof(Amount));
            _ = builder.HasOne(e => e.Amount).WithOne().HasForeignKey<Salary>("AmountId").OnDelete(DeleteBehavior.NoAction).IsRequired(false);
            // HourPay gets its own HourPayId key, and both Money links are optional and do not
            // cascade on delete.
            _ = builder.HasOne(e => e.HourPay).WithOne().HasForeignKey<Salary>("HourPayId").OnDelete(DeleteBehavior.NoAction).IsRequired(false);
            builder.Navigation(e => e.Group).AutoInclude();
            builder.Navigation(e => e.Discipline).AutoInclude();
            builder.Navigation(e => e.Amount).AutoInclude();
            builder.Navigation(e => e.HourPay).AutoInclude();
        }

        public virtual ObservableHashSet<Paycheck> Paychecks { get; set; } = [];
        public long StaffId { get; set; }
        public long? GroupId { get; set; }
        public long? DisciplineId { get; set; }

        [ForeignKey("StaffId")]
        public virtual Staff Staff { get; set; }
        [ForeignKey("GroupId")]
        public virtual Group? Group { get; set; }
        [ForeignKey("DisciplineId")]
        public virtual Discipline? Discipline { get; set; }

        public string Name { get; set; }
        public string? Description { get; set; }
        public virtual Money Amount { get; set; }
        public SalaryType SalaryType { get; set; }
        public TimeSpan? Worked { get; set; }
        public double? Percentage { get; set; }
        public virtual Money HourPay { get; set; }
        /// <summary>
        /// Amount once for each undeleted paycheck listing this salary; Paychecks must be loaded.
        /// </summary>
        [NotMapped]
        public Money Total => Paychecks.Where(p => p.DeletedOn == null).Sum(p => Amount);
        /// <summary>
        /// Amount once for each of those paychecks that is paid (undeleted payment, as IsPaid).
        /// </summary>
        [NotMapped]
        public Money AmountPaid => Paychecks.Where(p => p.DeletedOn == null && p.Payment != null && p.Payment.DeletedOn == null).Sum(p => Amount);
    }
}
