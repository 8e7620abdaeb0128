/*
 * An approval set up for one school. It has a name, a number, an optional description, the staff
 * who approve, and an optional operation. Students reference an approval through their ApprovalId.
 * Configure makes the school required and the operation optional, and loads the operation with
 * every query.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Security.Authorization;

public class Approval : RootEntity<Approval>, IHaveSchool, IHaveName, IHaveNumber, IHaveOperation
{
    public long SchoolId { get; set; }
    public string Name { get; set; }
    public string? Description { get; set; }
    public string? Number { get; set; }

    public virtual ICollection<Staff> Approvers { get; set; } = new HashSet<Staff>();
    public virtual Operation? Operation { get; set; }
    public virtual School? School { get; set; }

    public override void Configure(EntityTypeBuilder<Approval> builder)
    {
        // SchoolId is a non-nullable long, so every approval needs a school. A school can have
        // many approvals but holds no collection of them.
        builder.HasOne(e => e.School)
            .WithMany()
            .HasForeignKey(e => e.SchoolId);

        // The key is a shadow property named "OperationId" on Approval. It is optional, so an
        // approval may have no operation.
        builder.HasOne(e => e.Operation)
            .WithOne()
            .HasForeignKey<Approval>("OperationId")
            .IsRequired(false);

        // Each Approval query also loads its Operation, so code reading Approval.Operation does
        // not need an explicit Include.
        builder.Navigation(e => e.Operation).AutoInclude();
    }
}
