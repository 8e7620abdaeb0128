/*
 * Records an approval that ties one operation to one approver owner, with a name, description,
 * optional expiry and fields for who approved it and when. Configure makes the operation and
 * approver required, links ApprovedBy to an account and allows one row per operation, approver and
 * expiry combination.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Swashbuckle.AspNetCore.Annotations;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Security.Approvals;





public class Approval : RootEntity<Approval>, IHaveOperation, IHaveName, IHaveDescription, IHaveExpiresOn<DateTimeOffset?>
{
    public long OperationId { get; set; }

    public long ApproverId { get; set; }


    /// <summary>
    /// Hidden from the Swagger schema, so API clients do not see this field.
    /// </summary>
    [SwaggerIgnore]
    [AuditIgnore]
    public long? ApprovedBy { get; set; }


    [SwaggerIgnore]
    [AuditIgnore]
    public DateTimeOffset? ApprovedOn { get; set; }

    public string Name { get; set; }


    public string Description { get; set; }

    /// <summary>
    /// The time at which the approval expires; null means it does not expire.
    /// </summary>
    public DateTimeOffset? ExpiresOn { get; set; }


    public virtual Operation Operation { get; set; }


    public virtual Owner? Approver { get; set; }

    public override void Configure(EntityTypeBuilder<Approval> builder)
    {
        builder.HasOne<Operation>(e => e.Operation).WithMany()
            .IsRequired()
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne<Owner>(e => e.Approver).WithMany()
            .IsRequired()
            .OnDelete(DeleteBehavior.NoAction);

        // No navigation is declared; ApprovedBy is only a nullable foreign key to Account, so an
        // unset value leaves the link empty.
        builder.HasOne<Account>().WithMany().HasForeignKey("ApprovedBy");

        // Example: a second approval for operation 3 and approver 9 with the same ExpiresOn is
        // rejected, while one with a different expiry is allowed.
        builder.HasIndex(e => new { e.OperationId, e.ApproverId, e.ExpiresOn }).IsUnique();
        builder.Navigation(e => e.Operation).AutoInclude();
        builder.Navigation(e => e.Approver).AutoInclude();
    }
}
