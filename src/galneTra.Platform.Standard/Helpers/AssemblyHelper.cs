using System.Reflection;

namespace galneTra.Platform.Standard.Helpers;

/// <summary>
/// Facts about the running program read from its entry assembly: names, version, build branch
/// and date, and the executable's path.
/// </summary>
public static class AssemblyHelper
{
    private static Assembly Entry => Assembly.GetEntryAssembly() ?? typeof(AssemblyHelper).Assembly;

    public static string AssemblyTitle => Entry.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? Entry.GetName().Name;

    public static string AssemblyProduct => Entry.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Entry.GetName().Name;

    public static Version Version => Entry.GetName().Version ?? new Version(1, 0);

    /// <summary>
    /// The branch named by the build's "BuildBranch" metadata, "main" when the build gives none.
    /// </summary>
    public static string BuildBranch => Metadata("BuildBranch") ?? "main";

    /// <summary>
    /// The build's "BuildDate" metadata, else the time the entry assembly was written.
    /// </summary>
    public static DateTime BuildDate => DateTime.TryParse(Metadata("BuildDate"), out var date) ? date
        : File.Exists(Entry.Location) ? File.GetLastWriteTimeUtc(Entry.Location) : DateTime.UtcNow;

    public static string ExecutablePath => Environment.ProcessPath ?? Entry.Location;

    private static string Metadata(string key) => Entry.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(e => e.Key == key)?.Value;
}
