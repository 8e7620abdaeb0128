/*
 * Base record for settings that exposes process-wide environment flags and the assembly version.
 * Each flag is computed once per process, so later changes to the environment variables are not
 * seen.
 */
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Settings.Definition;
using Microsoft.Extensions.Hosting;

namespace galneTra.Platform.Standard.Models.Settings;

public abstract record SettingBase : ISetting
{
    #region Private

    /// <summary>
    /// True if a debugger is attached or either variable equals Development, ignoring case, e.g.
    /// ASPNETCORE_ENVIRONMENT=development.
    /// </summary>
    private static readonly Lazy<bool> _lazyIsDev = new(()
        => System.Diagnostics.Debugger.IsAttached ||
           string.Equals(Environments.Development,
               Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT"),
               StringComparison.OrdinalIgnoreCase) ||
           string.Equals(Environments.Development,
               Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT"),
               StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Only the variables can set Testing; the debugger plays no part. Both flags stay false for
    /// any other value, such as Production.
    /// </summary>
    private static readonly Lazy<bool> _lazyIsTest = new(()
        => string.Equals("Testing", Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT"),
               StringComparison.OrdinalIgnoreCase) ||
           string.Equals("Testing", Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT"),
               StringComparison.OrdinalIgnoreCase));

    #endregion

    public static bool IsDev => _lazyIsDev.Value;
    public static bool IsTesting => _lazyIsTest.Value;
    public static bool IsDevOrTest => IsDev || IsTesting;

    public Version Version => AssemblyHelper.Version;
}
