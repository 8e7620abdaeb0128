/*
 * Marks a controller or action as needing a named authorization policy, checked only for callers
 * authenticated through the Bearer scheme.
 */
using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.AspNetCore.Authorization;

namespace galneTra.Security.Authorization
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = false)]
    public class HasPermissionAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// The policy name is the permission value's ToString text.
        /// </summary>
        public HasPermissionAttribute(Permission permission) : base(permission.ToString())
        {
            AuthenticationSchemes = "Bearer";
        }

        /// <summary>
        /// Joins kind and action with a colon, so each pair gets its own policy name.
        /// </summary>
        public HasPermissionAttribute((EntityKind kind, EntityAction action) policy) : base($"{policy.kind}:{policy.action}")
        {
            AuthenticationSchemes = "Bearer";
        }
    }
}
