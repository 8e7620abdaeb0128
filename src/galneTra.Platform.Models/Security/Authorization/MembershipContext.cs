/*
 * Mutable record that carries one membership grant between the Membership entity, Permission and
 * calling code. It holds the grantor, the membership id, the target entity kind and id, and the
 * action. Conversion operators copy these fields in each direction. Null identifiers and actions
 * become default values when converting to Membership or Permission.
 */
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Models.Security.Identity;

namespace galneTra.Platform.Models.Security.Authorization
{
    public record MembershipContext
    {
        public MembershipContext()
        {
        }

        public MembershipContext(long? grantorId, Membership membership)
        {
            GrantorId = grantorId;
            MembershipId = membership.Id;
            EntityKind = membership.Entity;
            EntityId = membership.EntityId;
            // A null Action on the membership becomes the enum's default value here, not null.
            Action = membership.Action.GetValueOrDefault();
        }

        public long? AccountId { get; set; }
        /// <summary>
        /// Because this is required, callers must set GrantorId in an object initializer even after
        /// using the two-argument constructor.
        /// </summary>
        public required long? GrantorId { get; set; }
        public long? MembershipId { get; set; }
        public EntityKind EntityKind { get; set; }
        public IRootEntity? Entity
        {
            get;
            set
            {
                // Setting an entity copies its kind and id into EntityKind and EntityId. Setting
                // null keeps their previous values.
                field = value;
                if (value is null) return;
                EntityKind = value.Kind();
                EntityId = value.Id;
            }
        }
        public long? EntityId { get; set; }
        public EntityAction? Action { get; set; }

        /// <summary>
        /// GrantorId is repeated in the initializer to satisfy the required member. The constructor
        /// assignment alone does not count for that.
        /// </summary>
        public static implicit operator MembershipContext(Membership membership) => new(null, membership)
        {
            MembershipId = membership.Id, GrantorId = null
        };

        /// <summary>
        /// A null MembershipId becomes Id 0.
        /// </summary>
        public static explicit operator Membership(MembershipContext context) => new()
        {
            Id = context.MembershipId ?? default,
            Entity = context.EntityKind,
            EntityId = context.EntityId,
            Action = context.Action
        };

        public static explicit operator MembershipContext(Permission permission) => new()
        {
            GrantorId = permission.GrantorId,
            MembershipId = permission.MembershipId,
            EntityKind = permission.Entity,
            EntityId = permission.EntityId,
            Action = permission.Action
        };

        /// <summary>
        /// Null GrantorId and MembershipId become 0, and a null Action becomes the enum default.
        /// </summary>
        public static explicit operator Permission(MembershipContext context) => new()
        {
            GrantorId = context.GrantorId.GetValueOrDefault(),
            MembershipId = context.MembershipId.GetValueOrDefault(),
            Entity = context.EntityKind,
            EntityId = context.EntityId,
            Action = context.Action.GetValueOrDefault()
        };
    };
}
