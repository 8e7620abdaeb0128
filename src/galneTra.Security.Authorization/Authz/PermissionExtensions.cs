using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Security.Definition;

namespace galneTra.Security.Authorization.Authz;

public static class PermissionExtensions
{
    /// <summary>
    /// The permission set to the entity kind; null when the kind has no permission scope, so it cannot be granted.
    /// </summary>
    public static Permission? For(this Permission permission, EntityKind entity)
    {
        if (entity is null || EntityKind.Get(entity)?.Scope is null or PermissionScope.Default)
            return null;

        permission.Entity = entity;
        return permission;
    }
}
