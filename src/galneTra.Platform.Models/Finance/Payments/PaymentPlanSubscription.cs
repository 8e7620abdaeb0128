/*
 * Records that an account book is subscribed to a payment plan over an optional date range. Both
 * links are mapped as required foreign keys whose deletion takes no action, so deleting a plan or
 * an account book does not remove subscription rows by cascade.
 */
using galneTra.Platform.Standard.Models.Definition.Dates;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Finance.Payments;

public class PaymentPlanSubscription : RootEntity<PaymentPlanSubscription>,
    IDateRange
{
    public long PaymentPlanId { get; set; }
    public long AccountBookId { get; set; }
    public DateTimeOffset? StartOn { get; set; }
    public DateTimeOffset? EndsOn { get; set; }
    public virtual PaymentPlan? PaymentPlan { get; set; }
    public virtual AccountBook? AccountBook { get; set; }

    public override void Configure(EntityTypeBuilder<PaymentPlanSubscription> builder)
    {
        builder.HasOne(e => e.PaymentPlan).WithMany(e => e.Subscriptions).HasForeignKey(e => e.PaymentPlanId).OnDelete(DeleteBehavior.NoAction);
        builder.HasOne(e => e.AccountBook).WithMany(e => e.Subscriptions).HasForeignKey(e => e.AccountBookId).OnDelete(DeleteBehavior.NoAction);
    }
}
