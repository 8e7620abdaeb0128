/*
 * Common base for setting records. It exposes the assembly version and a process-wide flag for
 * development mode.
 */
#nullable enable

using System.Diagnostics;
using galneTra.Platform.Standard.Helpers;
using Microsoft.Extensions.Hosting;

namespace galneTra.Platform.Models.Settings;

public abstract record SettingBase
{
    public static bool IsDev => _lazyIsDev.Value;
    /// <summary>
    /// Computed once per process, so attaching a debugger or changing either variable later has no
    /// effect. Either variable matching "Development" in any letter case is enough.
    /// </summary>
    private static readonly Lazy<bool> _lazyIsDev = new(() => Debugger.IsAttached
                                            || string.Equals(Environments.Development, Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT"), StringComparison.OrdinalIgnoreCase)
                                            || string.Equals(Environments.Development, Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT"), StringComparison.OrdinalIgnoreCase));

    public Version Version => AssemblyHelper.Version;
}
