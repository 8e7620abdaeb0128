using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Security.Approvals;
using galneTra.Platform.Standard.Models.Security.Definition;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Models.Organizations;

/// <summary>
/// Creating, updating or deleting a program goes through approval, and the ApprovalId links to the
/// approval record used to compute the status shown to users.
/// </summary>
[Display(
    Name = "Program",
    Description = "A_program_is_a_plan_of_activities_that_is_organized_by_an_organization",
    ResourceType = typeof(Standard.Lang))]

[Auditable]
[Approval(ApprovalMethod.OnCreateUpdateDelete)]
public class Program : RootEntity<Program>, IHaveName, IHaveDescription, IHaveOrganization<long>, IHaveApproval<long?>
{
    /// <summary>
    /// Gets or sets the name of the program.
    /// </summary>
    [Display(
        Name = "Name",
        Description = "Name_of_the_program",
        ResourceType = typeof(Standard.Lang))]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the description of the program.
    /// </summary>
    [Display(
        Name = "Description",
        Description = "Description_of_the_program",
        ResourceType = typeof(Standard.Lang))]
    public string Description { get; set; }


    /// <summary>
    /// Gets or sets the unique identifier for the organization to which this instance belongs.
    /// </summary>
    public long OrganizationId { get; set; }
    /// <summary>
    /// Optional logo; several programs may point at the same file entry, since the relation is
    /// many-to-one.
    /// </summary>
    public long? LogoId { get; set; }
    public long? ApprovalId { get; set; }


    /// <summary>
    /// Gets or sets the organization associated with this instance.
    /// </summary>
    public virtual Organization Organization { get; set; }
    public virtual FileEntry Logo { get; set; }
    public virtual Approval Approval { get; set; }

    /// <summary>
    /// Calls the base configuration first so the shared root entity rules apply before the
    /// program-specific relations.
    /// </summary>
    public override void Configure(EntityTypeBuilder<Program> builder)
    {
        base.Configure(builder);

        // The organization side has no collection of programs, so the relation is configured
        // without an inverse navigation.
        builder.HasOne(e => e.Organization)
            .WithMany();

        builder.HasOne(e => e.Logo)
            .WithMany()
            .HasForeignKey(e => e.LogoId)
            .IsRequired(false);

        // Program names are unique within one organization among rows not marked deleted, so a
        // deleted program's name can be reused.
        builder.HasIndex(e => new
        {
            e.OrganizationId,
            e.Name
        })
        .WhenNotDeleted()
        .IsUnique();
    }
}
