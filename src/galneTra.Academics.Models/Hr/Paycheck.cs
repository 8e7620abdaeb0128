/*
 * Defines a paycheck: a named payment to one staff member with an optional pay day, a total held
 * as a Money entity, an optional payment record and the salaries it covers through a many-to-many
 * link. Configure maps these relations and loads staff, payment and total with every query.
 */
using galneTra.Academics.Models.Hr.Definition;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using System.Security.AccessControl;

namespace galneTra.Academics.Models.Hr
{
    [Auditable]
    public class Paycheck : RootEntity<Paycheck>, IHaveName, IHaveStaff, IHaveStaff<long>, IHavePayment<long?>
    {
        public override void Configure(EntityTypeBuilder<Paycheck> builder)
        {
            // A decimal shadow property, OldTotal, keeps the column named Total mapped, while the
            // Total property becomes a navigation to a Money row through the TotalId shadow key.
            _ = builder.Property<decimal>("OldTotal").HasColumnName(nameof(Total));
            _ = builder.HasOne(e => e.Total).WithOne().HasForeignKey<Paycheck>("TotalId").IsRequired(false);
            // Each payment settles at most one paycheck, and NoAction stops a payment's deletion
            // from cascading to it.
            _ = builder.HasOne(e => e.Payment).WithOne().HasForeignKey<Paycheck>(e => e.PaymentId).OnDelete(DeleteBehavior.NoAction).IsRequired(false);
            // The join table PaycheckSalaries holds SalariesId and PaychecksId, and neither side
            // cascades on delete.
            _ = builder.HasMany(e => e.Salaries).WithMany(e => e.Paychecks).UsingEntity("PaycheckSalaries",
                e => e.HasOne(typeof(Salary)).WithMany().HasForeignKey("SalariesId").OnDelete(DeleteBehavior.NoAction).IsRequired(false),
                e => e.HasOne(typeof(Paycheck)).WithMany().HasForeignKey("PaychecksId").OnDelete(DeleteBehavior.NoAction).IsRequired(false));

            builder.Navigation(e => e.Staff).AutoInclude();
            builder.Navigation(e => e.Payment).AutoInclude();
            builder.Navigation(e => e.Total).AutoInclude();
        }

        public virtual ObservableHashSet<Salary> Salaries { get; set; } = [];

        public long StaffId { get; set; }
        public long? PaymentId { get; set; }

        [ForeignKey("StaffId")]
        public virtual Staff Staff { get; set; }
        public virtual Payment? Payment { get; set; }

        public string Name { get; set; }
        public DateTimeOffset? PayDay { get; set; }
        public virtual Money Total { get; set; }
    }
}
