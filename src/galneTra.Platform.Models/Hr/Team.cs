using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Security.Definition;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Organizations;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Platform.Models.Hr;

/// <summary>
/// Represents a team within an organization that a staff member can associate with.
/// A team is an organizational unit that groups members under a specific membership,
/// allowing for organized management of roles and responsibilities within the organization.
/// </summary>
[Auditable]
[Display(
    Name = "Team",
	ResourceType = typeof(Lang),
	Description = "A_team_is_a_group_of_people_who_work_together")]
public class Team : RootEntity<Team>, 
					IHaveName,
					IHaveDescription,
					IHaveMembership, IHaveMembership<long>,
					IHaveParent<Team>,
					IHaveOrganization, IHaveOrganization<long>,
					IHaveDisabledOn
{
	/// <summary>
    /// The organization unique identifier associated with this staff
    /// </summary>
	public long OrganizationId { get; set; }
    
	/// <summary>
    /// The membership unique identifier associated with this staff
    /// </summary>
	public long MembershipId { get; set; }

	/// <summary>
    /// The parent team unique identifier associated with this team
    /// </summary>  
	public long? ParentId { get; set; }
    
	/// <summary>
    /// The team name
    /// </summary>
	public string Name { get; set; }

	/// <summary>
    /// The team description
    /// </summary>
	public string Description { get; set; }

	/// <summary>
    /// The team disable date
    /// </summary>
	public DateTimeOffset? DisabledOn { get; set; }
	/// <summary>
	/// Membership associated with the staff, representing details about membership such as membership number, status etc.
	/// </summary>
	public virtual Membership Membership { get; set; }

	/// <summary>
	/// Parent team associated with this tean.
	/// </summary>
	public virtual Team Parent { get; set; }

	/// <summary>
	/// The child team associated with this team.
	/// </summary>
	public virtual ICollection<Team> Children { get; set; }

	/// <summary>
	/// Configures the team's organization, membership and parent-child hierarchy, plus its
	/// uniqueness rule.
	/// </summary>
	public override void Configure(EntityTypeBuilder<Team> builder)
	{
		// Configure many-to-one relationship between Team and Organization
        // Each Team is associated with one Organization, and an Organization can have many Teams.
		builder.HasOne<Organization>()
			.WithMany()
			.HasForeignKey(e => e.OrganizationId)
			.IsRequired()
			.OnDelete(DeleteBehavior.NoAction);
		    
		// Membership is required. NoAction blocks deleting a membership that teams still reference
		// instead of removing those teams.
		builder.HasOne(e => e.Membership)
			.WithMany()
			.HasForeignKey(e => e.MembershipId) // Foreign key in the Team table that refers to the Membership
			.IsRequired()
			.OnDelete(DeleteBehavior.NoAction);
		
        // Configure many-to-one relationship for teams
        // Each team can have one parent team, and a parent team can have many child team.
        builder.HasOne(e => e.Parent)
            .WithMany(e => e.Children)
            .HasForeignKey(e => e.ParentId)
            .IsRequired(false) // allow null (top team doesn't have parents)
            .OnDelete(DeleteBehavior.NoAction);
            
        // Ensures that the Name and ParentId are unique for non-deleted teams
		builder.HasIndex(e => new { e.ParentId, e.OrganizationId, e.Name })
			   .WhenNotDeleted()
			   .IsUnique();
	}
}
