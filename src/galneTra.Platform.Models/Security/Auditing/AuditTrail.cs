/*
 * Maps an audit trail row that links one operation to an optional organization and an optional
 * account. Each operation can back at most one trail, since the relationship is one-to-one with
 * the key on AuditTrail, and neither link cascades on delete.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using IHaveAccount = galneTra.Platform.Standard.Models.Definition.IHaveAccount<long?>;
using IHaveOrganization = galneTra.Platform.Standard.Models.Definition.IHaveOrganization<long?>;

namespace galneTra.Platform.Models.Security.Auditing;


[Display(Name = "Audit_Trail", Description = "An_audit_trail_is_a_record_of_an_action_performed_by_an_organization_staff", ResourceType = typeof(Lang))]
public class AuditTrail : RootEntity<AuditTrail>, IHaveAccount, IHaveOperation, IHaveOrganization
{
    public virtual Organization? Organization { get; set; }


    public virtual Operation Operation { get; set; }

    public override void Configure(EntityTypeBuilder<AuditTrail> builder)
    {
        builder.HasOne<Operation>(e => e.Operation).WithOne().HasForeignKey<AuditTrail>(e => e.OperationId).OnDelete(DeleteBehavior.NoAction).IsRequired(false);
        builder.HasOne<Organization>(e => e.Organization).WithMany().OnDelete(DeleteBehavior.NoAction).IsRequired(false);

        // The later AutoInclude(false) overrides this call, so queries do not load Operation
        // unless it is included explicitly.
        builder.Navigation(e => e.Operation).AutoInclude();
        builder.Navigation(e => e.Operation).AutoInclude(false);

    }

    public long OperationId { get; set; }
    public long? OrganizationId { get; set; }
    /// <summary>
    /// Nullable to match the IHaveAccount&lt;long?&gt; alias this class implements.
    /// </summary>
    public long? AccountId { get; set; }

}
