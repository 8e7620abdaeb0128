/*
 * Settings record for the desktop client that keeps the chosen server address in the Windows
 * registry rather than in the record itself. Every read and write of ServerUri goes straight to
 * the registry, and HubUri is rebuilt from it on each access. It also finds the server executable,
 * which in development sits above the build output and otherwise sits beside the app. It carries
 * the nested update, portal and machine settings.
 */
using System.Diagnostics;
using System.IO;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.Standard.Extensions;
using galneTra.Portal.Standard;

namespace galneTra.Platform.WPF.Shared.Server;

/// <summary>
///     Settings for this application
/// </summary>
[galneTra.Platform.Models.Settings.Definition.Setting]
public record WpfSettings : Settings
{
    /// <summary>
    ///     Currently authenticated account
    /// </summary>
    public AccountModel? Account { get; set; } = null;

    /// <summary>
    ///     Currently selected Server instance
    /// </summary>
    public Uri ServerUri
    {
        // The stored string is parsed again on every read, and the local loopback URI is passed to
        // Read as the fallback for when no value is stored.
        get => new Uri(WindowsRegistry.Read("ServerUri", UpdateSetting.LocalServerUri));
        set
        {
            // A loopback address is written as an empty string and any other host as its absolute
            // URI, so only a remote choice is kept as an explicit address.
            if (value.IsLoopback) WindowsRegistry.Write("ServerUri", string.Empty);
            else WindowsRegistry.Write("ServerUri", value.AbsoluteUri);
        }
    }

    /// <summary>
    /// Derived on each access, so it follows whatever ServerUri currently reads from the registry.
    /// </summary>
    public Uri HubUri => ServerUri.With("events");

    /// <summary>
    ///     name of the server process to launch
    /// </summary>
    public string ServerExecutableName => "Server.exe";

    /// <summary>
    ///     path of the server app
    /// </summary>
    public FileInfo ServerProcessPath
    {
        get
        {
            FileInfo path;
            // In development BaseDirectory normally ends with a separator, so the first GetParent
            // gives the base folder itself. For example "A\B\C\" becomes "A\B\C", then "A\B", then
            // "A", giving "A\App/Debug/Server.exe". Any missing parent throws
            // InvalidOperationException.
            if (IsDev)
            {
                var originalPath =
                    Directory.GetParent(AppContext.BaseDirectory)?.FullName ??
                    throw new InvalidOperationException();
                var dir1 = Directory.GetParent(originalPath)?.FullName ??
                         throw new InvalidOperationException();
                var originalDll = Directory.GetParent(dir1)?.FullName ?? throw new InvalidOperationException();
                path = new FileInfo(Path.Combine(originalDll, "App/Debug/" + ServerExecutableName));
            }
            else
            {
                var originalPath =
                    Directory.GetParent(AppContext.BaseDirectory)?.FullName ??
                     string.Empty;
                var serverPath = Path.Combine(originalPath, ServerExecutableName);
                // The parent of the base directory is tried first and BaseDirectory itself second.
                if (File.Exists(serverPath)) path = new FileInfo(serverPath);
                else path = new FileInfo(Path.Combine(AppContext.BaseDirectory, ServerExecutableName));
            }

            // Both branches end here, so a missing executable surfaces as FileNotFoundException
            // naming the full path and is never returned as a null.
            if (!path.Exists) throw new FileNotFoundException("Server executable not found at " + path.FullName);
            return path;
        }
    }

    /// <summary>
    ///     server auto-update settings
    /// </summary>
    public UpdateSetting Update { get; set; } = new UpdateSetting();

    public SdkSetting Portal { get; set; } = new SdkSetting();
    public MachineSetting Machine { get; set; } = new MachineSetting();
}
