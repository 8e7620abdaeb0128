using System;

namespace galneTra.Platform.Standard.Models.Security.Definition
{
    /// <summary>
    /// With Flags, values combine bitwise: Entity | Organization gives 1 | 5 = 5, the same as
    /// Organization alone, because these values are not distinct bits.
    /// </summary>
    [Flags]
    public enum PermissionScope
    {
        Default = 0,
        Entity = 1,
        Organization = 5,
        Platform = 10,
        Public = 15,

        // Other names the callers use for the same scopes.
        None = Default,
        Module = Entity,
        Self = Organization,
        Root = Public,
        Initiator = Entity,
        Both = Organization,
        Any = Public
    }
}
