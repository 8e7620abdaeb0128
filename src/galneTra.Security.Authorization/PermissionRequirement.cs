/*
 * Carries one permission as an authorization requirement, so a handler can read which permission
 * to check.
 */
using galneTra.Platform.Models.Security.Authorization.Enums;
using Microsoft.AspNetCore.Authorization;

namespace galneTra.Security.Authorization
{
    public class PermissionRequirement(Permission permissionName) : IAuthorizationRequirement
    {
        public Permission PermissionName { get; } = permissionName;
    }
}
