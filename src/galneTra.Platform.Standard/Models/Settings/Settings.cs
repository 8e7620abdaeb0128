/*
 * Holds the root application settings, including shutdown timeout, restart count, business
 * settings and the shared JSON serializer options. The constructor builds those options once.
 * Computed properties resolve the executable path and a product-specific temporary directory, and
 * hand out unique temporary file paths.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

using galneTra.Platform.Standard.Converters;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings
{
    [Setting("")]
    public record Settings : SettingBase
    {
        private TimeSpan _shutdownTimeout;
        private JsonSerializerOptions _jsonOption;
        private BusinessSetting _business = new BusinessSetting();
        private int _hostRestartCount;

        /// <summary>
        /// Names are written in lower snake_case and read case-insensitively. Numbers may be read
        /// from strings, default values are omitted on write, reference cycles are ignored, and
        /// enums use their names. The added converters handle query filters, time spans and
        /// identifiers.
        /// </summary>
        public Settings()
        {
            JsonSetting = new JsonSerializerOptions
            {
                WriteIndented = false,
                IgnoreReadOnlyFields = true,
                PropertyNameCaseInsensitive = true,
                DefaultBufferSize = 128,
                IgnoreReadOnlyProperties = true,
                ReferenceHandler = ReferenceHandler.IgnoreCycles,
                ReadCommentHandling = JsonCommentHandling.Skip,
                PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
                NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
                TypeInfoResolver = new DefaultJsonTypeInfoResolver(),
                Converters = {
                    new QueryFilterConverterFactory(),
                    new TimeSpanConverter(),
                    new JsonStringEnumConverter(),
                    new IdNullSerializer(),
                    new IdSerializer()
                }
            };
        }

        public const string TestingEnvironmentName = "Testing";

        public TimeSpan ShutdownTimeout { get => _shutdownTimeout; set => _shutdownTimeout = value; }

        public JsonSerializerOptions JsonSetting { get => _jsonOption; set => _jsonOption = value; }

        public BusinessSetting Business { get => _business; set => _business = value; }

        public int HostRestartCount { get => _hostRestartCount; set => _hostRestartCount = value; }

        /// <summary>
        /// Prefers an executable named after the app in the parent of the running process's
        /// directory and otherwise points at the process's own directory. For a process in
        /// /opt/app/bin, it checks /opt/app first and falls back to /opt/app/bin.
        /// </summary>
        public Uri ProcessPath
        {
            get
            {
                string fileName = Lang.AppName + ".exe";
                // Environment.ProcessPath can be null, and then both candidate paths reduce to the
                // bare file name.
                string? processDir = Path.GetDirectoryName(Environment.ProcessPath);
                string localPath = Path.Combine(processDir ?? string.Empty, fileName);
                string parentPath = Path.Combine(Directory.GetParent(processDir ?? string.Empty)?.FullName ?? string.Empty, fileName);
                if (File.Exists(parentPath))
                {
                    return new Uri(parentPath);
                }

                return new Uri(localPath);
            }
        }

        /// <summary>
        /// Gets the temporary directory used by the program.
        /// If the directory does not exist, it is created before returning.
        /// </summary>
        /// <value>
        /// The temporary directory where the program can store temporary files.
        /// </value>
        public DirectoryInfo TempDirectory
        {
            // Each read checks for the directory and creates it if missing, so callers can write
            // into it at once.
            get
            {
                string configDir = Path.Combine(Path.GetTempPath(), AssemblyHelper.AssemblyProduct);
                var dir = new DirectoryInfo(configDir);
                if (!dir.Exists)
                {
                    dir.Create();
                }

                return dir;
            }
        }

        public Uri TempFile
        {
            get
            {
                // The "N" format gives 32 hex digits without hyphens. Only a path is built, and no
                // file is created.
                var name = Guid.NewGuid().ToString("N");
                string absoluteFilPath = Path.Combine(TempDirectory.FullName, name);
                return new Uri(absoluteFilPath);
            }
        }
    }
}
