/*
 * Root application settings, bound to the configuration root. They carry the shared JSON
 * serializer options and the business sections, and compute file-system locations on each read.
 * The temp-file path depends on the temp-directory property, which creates its folder when it is
 * missing.
 */
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Converters;
using Microsoft.Extensions.Hosting;
using System.Text.Json;
using System.Text.Json.Serialization;
#nullable enable
namespace galneTra.Platform.Models.Settings;

/// <summary>
/// The empty string is kept as given, so this record binds at the root rather than under a named
/// section.
/// </summary>
[Setting("")]
public record Settings : SettingBase
{
    public const string TestingEnvironmentName = "Testing";

    public string? TestEmail { get; set; }
    public string? TestPassword { get; set; }
    public TimeSpan ShutdownTimeout { get; set; }
    /// <summary>
    /// Set only in the constructor, so every instance starts with the same serializer setup unless
    /// it is replaced later.
    /// </summary>
    public JsonSerializerOptions JsonSetting { get; set; }
    public BusinessSetting Business { get; set; } = new();
    public int HostRestartCount { get; set; }
    public Settings()
    {
        // Names are written in lower snake case and read case-insensitively. Numbers may arrive as
        // strings, and reference cycles are dropped instead of throwing.
        JsonSetting = new()
        {
            ReferenceHandler = ReferenceHandler.IgnoreCycles,
            WriteIndented = false,
            IgnoreReadOnlyFields = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            PropertyNameCaseInsensitive = true,
            PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
            DefaultBufferSize = 128,
            NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
            DefaultIgnoreCondition = JsonIgnoreCondition.Never,
            IgnoreReadOnlyProperties = true,
            Converters = { new TimeSpanConverter(), new JsonStringEnumConverter() }
        };
    }

    /// <summary>
    /// Looks one directory above the running process first and falls back to its own directory. For
    /// example, a process in C:\app\bin checks C:\app\&lt;AppName&gt;.exe and otherwise returns
    /// C:\app\bin\&lt;AppName&gt;.exe.
    /// </summary>
    public Uri ProcessPath
    {
        get
        {
            var fileName = galneTra.Platform.Geo.Standard.Lang.AppName + ".exe";
            var currentDir = Path.GetDirectoryName(Environment.ProcessPath);
            var alternativePath = Path.Combine(currentDir ?? string.Empty, fileName);
            var hostPath = Path.Combine(Directory.GetParent(currentDir ?? string.Empty)?.FullName ?? string.Empty, fileName);

            if (File.Exists(hostPath))
            {
                return new Uri(hostPath);
            }

            // The fallback path is returned without checking that the file exists.
            return new Uri(alternativePath);
        }
    }
    /// <summary>
    /// Creates the per-product folder under the system temp path on first use. Every later read
    /// returns the existing folder.
    /// </summary>
    public DirectoryInfo TempDirectory
    {
        get
        {
            var tempDirectoryPath = Path.Combine(Path.GetTempPath(), galneTra.Platform.Standard.Helpers.AssemblyHelper.AssemblyProduct);
            DirectoryInfo tempDirectory = new DirectoryInfo(tempDirectoryPath);
            if (!tempDirectory.Exists)
            {
                tempDirectory.Create();
            }

            return tempDirectory;
        }
    }

    /// <summary>
    /// Each read yields a new 32-hex-digit name and ensures the folder exists, but it does not
    /// create the file itself.
    /// </summary>
    public Uri TempFile => new(Path.Combine(TempDirectory.FullName, Guid.NewGuid().ToString("N")));
}
