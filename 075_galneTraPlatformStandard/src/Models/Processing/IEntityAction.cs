/*
 * Pairs an entity kind, taken from an enum, with the EntityAction performed on it.
 */
using System;

namespace galneTra.Platform.Standard.Models.Processing
{
    public interface IEntityAction<TEntityKind>
        where TEntityKind : Enum
    {
        TEntityKind Entity { get; set; }

        EntityAction Action { get; set; }
    }
}
