/*
 * Discovery options for a module class: Ignore drops it, SkipOnDev drops it in Development, and
 * lower Priority runs earlier.
 */
using System;

namespace galneTra.Platform.Modulus;

[AttributeUsage(AttributeTargets.Class)]
public sealed class AppModuleAttribute(int priority = 0, bool ignore = false) : Attribute
{
    public bool Ignore { get; set; } = ignore;

    public int Priority { get; set; } = priority;

    public bool SkipOnDev { get; set; }
}
