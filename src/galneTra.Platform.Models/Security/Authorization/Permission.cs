/*
 * Stores a grant in which a grantor membership allows a target membership an action on an entity
 * kind, optionally narrowed to one entity id. Configure requires the kind, action and grantor,
 * leaves the target membership optional and auto-loads both memberships.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Models.Security.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.Models.Security.Authorization;





[Display(Name = nameof(Permission), Description = "A_permission_is_a_grant_of_authorization_to_a_security_group", ResourceType = typeof(Lang))]
[Auditable]
public class Permission : RootEntity<Permission>, IPermission
{
    public long GrantorId { get; set; }
    public long MembershipId { get; set; }
    public EntityKind Entity { get; set; }
    public long? EntityId { get; set; }
    public EntityAction Action { get; set; }


    public virtual Membership? Grantor { get; set; }
    public virtual Membership? Membership { get; set; }


    public override void Configure(EntityTypeBuilder<Permission> builder)
    {
        builder.Property(e => e.Entity).IsRequired();
        builder.Property(e => e.Action).IsRequired();


        builder.HasOne<Membership>(e => e.Membership).WithMany().IsRequired(false);
        // NoAction keeps a grantor's deletion from cascading into the permissions it issued.
        builder.HasOne<Membership>(e => e.Grantor).WithMany().HasForeignKey(e => e.GrantorId).IsRequired().OnDelete(DeleteBehavior.NoAction);

        // This index leaves out MembershipId, so a grantor can hold each entity, id and action
        // combination only once in total: granting the same action on entity 10 to membership 7
        // and then to membership 8 collides here, even though the wider index below would accept
        // it.
        builder.HasIndex(["GrantorId", "Entity", "EntityId", "Action"]).WhenNotDeleted().IsUnique();
        builder.HasIndex(["GrantorId", "MembershipId", "Entity", "EntityId", "Action"]).WhenNotDeleted().IsUnique();

        builder.Navigation(e => e.Membership).AutoInclude();
        builder.Navigation(e => e.Grantor).AutoInclude();
    }

}
