/*
 * Root WPF settings. They combine the workspace, the server endpoint, the location of the local
 * server executable, and nested update, portal and machine settings. ServerEndpoint is loaded
 * lazily from the Windows registry, and a missing or non-absolute stored URI falls back to
 * LocalServerUri. Assigning a remote endpoint saves it to the registry, while a loopback endpoint
 * blanks the stored keys. ServerProcessPath resolves the executable by dev build, UWP packaging or
 * a plain install, and logs and throws when the file is absent.
 */
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Settings.Definition;
using galneTra.Platform.Standard.Win32;
using galneTra.Portal.ViewModels.Definitions;

namespace galneTra.Academics.WPF.Shared.Server;

[Setting("")]
public record WpfSettings : Settings
{
    public WorkspaceView Workspace { get; set; } = new();

    public ServerEndpoint ServerEndpoint
    {
        get
        {
            // The registry is read only while the cached value is null. The name falls back to the
            // URI host, then to R.Server.
            if (field is null)
            {
                var name = WindowsRegistry.Read("ServerEndpoint.Name", null);
                var uri = WindowsRegistry.Read("ServerEndpoint.Uri", null);
                field = Uri.TryCreate(uri, UriKind.Absolute, out var endpoint)
                    ? new ServerEndpoint(name ?? endpoint.Host ?? R.Server, endpoint)
                    : Shared.Server.ServerEndpoint.FromUri(LocalServerUri);
            }
            return field;
        }
        set
        {
            field = value;
            // Assigning null clears the cache, so the next read reloads from the registry, and it
            // leaves the registry untouched.
            if (value?.Uri is null)
            {
                return;
            }
            // Loopback endpoints are not persisted; the stored keys are blanked instead.
            if (value.Uri.IsLoopback)
            {
                WindowsRegistry.Write("ServerEndpoint.Name", string.Empty);
                WindowsRegistry.Write("ServerEndpoint.Uri", string.Empty);
                return;
            }
            WindowsRegistry.Write("ServerEndpoint.Name", value.Name);
            WindowsRegistry.Write("ServerEndpoint.Uri", value.Uri.AbsoluteUri);
        }
    }
    public string ServerExecutableName => "galneTra.App.exe";
    public FileInfo ServerProcessPath
    {
        get
        {
            FileInfo info;

            // Dev builds look in an App folder beside the directory obtained by going up twice
            // from the base directory.
            if (IsDev)
            {
                var solutionDir = Directory.GetParent(AppContext.BaseDirectory)?.FullName ?? throw new InvalidOperationException();
                var rootDir = Directory.GetParent(solutionDir)?.FullName ?? throw new InvalidOperationException();
                info = new FileInfo(Path.Combine(rootDir, "App", ServerExecutableName));
            }
            else if (FilesHelper.IsUwp())
            {
                info = new FileInfo(Path.Combine(FilesHelper.GetUwpInstallLocation(), ServerExecutableName));
            }
            else
            {
                // Prefers the executable in the directory from Directory.GetParent of the base
                // directory, then the base directory itself.
                var parent = Path.Combine(Directory.GetParent(AppContext.BaseDirectory)?.FullName ?? string.Empty, ServerExecutableName);
                if (File.Exists(parent))
                {
                    info = new FileInfo(parent);
                }
                else
                {
                    info = new FileInfo(Path.Combine(AppContext.BaseDirectory, ServerExecutableName));
                }
            }
            if (!info.Exists)
            {
                var exception = new FileNotFoundException("Server executable not found at " + info.FullName);
                WpfLogger.Log(exception);
                throw exception;
            }
            return info;
        }
    }
    public Uri LocalServerUri => new(Uri.UriSchemeHttp + $"://{IPAddress.Loopback}:{ServerProcessPort}")!;

    /// <summary>
    /// LocalServerUri combines this port with the IPv4 loopback address over http. UWP uses port
    /// 3000 and other installs use port 80.
    /// </summary>
    public int ServerProcessPort => !FilesHelper.IsUwp() ? 80 : 3000;

    public UpdateSetting Update { get; set; } = new();

    public SdkSetting Portal { get; set; } = new();

    public MachineSetting Machine { get; set; } = new();
}
