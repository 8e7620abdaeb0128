/*
 * Pairs an entity kind with the EntityAction performed on it.
 */
using System;

namespace galneTra.Platform.Standard.Models.Processing
{
    public interface IEntityAction<TEntityKind>
    {
        TEntityKind Entity { get; set; }

        EntityAction Action { get; set; }
    }
}
