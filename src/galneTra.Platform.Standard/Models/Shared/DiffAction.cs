/*
 * Defines three values, Assign 0, Add 1 and Remove 2, so Assign is the default.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;

namespace galneTra.Platform.Standard.Models.Shared
{
    public enum DiffAction { Assign, Add, Remove }
}
