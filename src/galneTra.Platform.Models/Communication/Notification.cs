/*
 * Records one notification, optionally tied to an account and to the operation that raised it,
 * with one timestamp per delivery channel and one for when it was read. A null timestamp means
 * that step has not happened. Read sets ReadOn to the current UTC time and overwrites any earlier
 * value. Configure maps both links as optional foreign keys and auto-includes Operation.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Communication;
public partial class Notification : RootEntity<Notification>, IHaveAccount<long?>, IHaveOperation<long?>
{
    public DateTimeOffset? EmailedOn { get; set; }
    public DateTimeOffset? SmsSentOn { get; set; }
    public DateTimeOffset? PushedOn { get; set; }
    public DateTimeOffset? ReadOn { get; set; }
    public virtual Operation Operation { get; set; }
    public virtual Account? Account { get; set; }

    public void Read() => ReadOn = DateTimeOffset.UtcNow;
    public override void Configure(EntityTypeBuilder<Notification> builder)
    {
        // The foreign key names given as strings match the AccountId and OperationId properties
        // below, so EF Core binds to those properties and does not create shadow columns.
        builder.HasOne(e => e.Account).WithMany()
            .HasForeignKey("AccountId")
            .IsRequired(false);
        // The WithMany side is Operation.Notifications, so this link and that collection are the
        // same relationship.
        builder.HasOne(e => e.Operation).WithMany(e => e.Notifications)
            .HasForeignKey("OperationId")
            .IsRequired(false);
        builder.Navigation(e => e.Operation).AutoInclude();
    }
    public long? AccountId { get; set; }
    public long? OperationId { get; set; }
}
