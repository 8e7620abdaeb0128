using System;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Standard.Modularity;

/// <summary>
/// Marks a class or interface as an application module and specifies its dependencies and configuration.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
public sealed class AppModuleAttribute(Type[] dependsOn = null) : Attribute
{
    /// <summary>
    /// Determines whether or not to ignore the module when registering modules.
    /// </summary>
    public bool Ignore { get; set; } = false;
    /// <summary>
    /// The dependencies of the module.
    /// </summary>
    /// <remarks>
    /// This is used to determine the order in which modules are initialized.
    /// </remarks>
    public Type[] DependsOn { get; set; } = dependsOn ?? [];
    /// <summary>
    /// If true, the module will be skipped in the development build.
    /// </summary>
    public bool SkipOnDev { get; set; } = false;
}
