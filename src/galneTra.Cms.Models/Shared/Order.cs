/*
 * Entity for a customer order, optionally placed through a reseller and owned by an account, with
 * its order lines and an optional processing operation. That operation's payment is what marks the
 * order as paid. Configure maps the operation one-to-one through a shadow OperationId column on
 * the order. It also auto-includes the reseller, items and operation on every load.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using static galneTra.Platform.Standard.Models.Processing.ActionState;

namespace galneTra.Cms.Models.Shared;

public class Order :
    RootEntity<Order>,
    IHaveNumber,
    IHaveName,
    IHaveOperation,
    IHaveDescription,
    IHaveOwner
{
    public long? ResellerId { get; set; }
    public long? OwnerId { get; set; }
    public string Name { get; set; } = default!;
    public string Description { get; set; } = default!;
    public string Number { get; set; } = default!;
    public DateTimeOffset? InvoiceSentOn { get; set; } = default!;
    public OrderChannel Channel { get; set; }


    public virtual Reseller Reseller { get; set; } = default!;

    public virtual Account? Owner { get; set; } = default!;
    public virtual Operation Operation { get; set; } = default!;

    public override void Configure(EntityTypeBuilder<Order> builder)
    {
        builder.HasOne(e => e.Owner).WithMany()
            .HasForeignKey(e => e.OwnerId)
            .IsRequired(false)
            ;
        // Operation is auto-included, so the payment check in the server mapping can read
        // PaymentId from a loaded order without a separate include.
        builder.HasOne(e => e.Operation).WithOne()
            .HasForeignKey<Order>("OperationId")
            .IsRequired(false);
        builder.HasMany(e => e.Items).WithOne(e => e.Order);

        builder.Navigation(e => e.Reseller).AutoInclude();
        builder.Navigation(e => e.Items).AutoInclude();
        builder.Navigation(e => e.Operation).AutoInclude();
    }
    public virtual ICollection<OrderItem> Items { get; set; } = new HashSet<OrderItem>();
}
