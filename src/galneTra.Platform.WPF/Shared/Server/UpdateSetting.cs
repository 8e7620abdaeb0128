/*
 * Settings record for auto-update. It decides whether the app runs as a packaged store shell by
 * checking for an Update.exe in the parent of the working directory. It holds the fixed local
 * server address, the update location chosen by build branch, the minutes between update checks
 * and the links offered for downloading the client. The static LocalServerUri is the default that
 * WpfSettings.ServerUri passes to the registry read.
 */
using System.Net;
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Helpers;

namespace galneTra.Platform.WPF.Shared.Server;

/// <summary>
///     Auto-update settings
/// </summary>
[Setting]
public record UpdateSetting
{
    /// <summary>
    /// The build branches that get their own update folder. UpdateUrl maps any other branch to
    /// "main", so a build from a branch named "feature-x" updates from the main folder.
    /// </summary>
    private static readonly string[] _updateBranches = { "main", "dev" };

    /// <summary>
    ///     Is this application a uwp shell loading PWA or something bundled in (native)
    /// </summary>
    public bool IsUwp => !File.Exists(Path.Combine(Directory.GetParent(Environment.CurrentDirectory).FullName,
        "Update.exe"));

    public static Uri LocalServerUri =>
        new Uri($"{Uri.UriSchemeHttp}://{IPAddress.Loopback}:{ServerProcessPort}");

    /// <summary>
    /// The port is fixed, and LocalServerUri reads it on every call.
    /// </summary>
    public static int ServerProcessPort => 80;

    /// <summary>
    ///     update url of latest .zip or setup bundle
    /// </summary>
    public static string UpdateUrl => "https://cdn.galnetra.example/" +
                                      (_updateBranches.Contains(AssemblyHelper.BuildBranch)
                                          ? AssemblyHelper.BuildBranch
                                          : "main");

    /// <summary>
    ///     api path of the server
    /// </summary>
    public readonly string ApiPath = "/api/";

    /// <summary>
    ///     Number of minutes between update checks
    /// </summary>
    public int UpdateFrequencyMnt = 60;

    /// <summary>
    ///     url of the galneTra zip file or internet shortcut
    /// </summary>
    public string ClientDownloadLink => IsUwp ? ClientUwpDownloadLink : ClientDesktopDownloadLink;

    /// <summary>
    ///     url of the galneTra zip file or internet shortcut
    /// </summary>
    public string ClientDesktopDownloadLink = "https://tiny.cc/galneTraDesktop";

    /// <summary>
    ///     link to download Microsoft Store app (UWP)
    /// </summary>
    public string ClientUwpDownloadLink = "https://tiny.cc/galneTraDesktopUWP";

    /// <summary>
    ///     link to publicly facing initial page
    /// </summary>
    public string LandingPage = "https://tiny.cc/galneTraHome";

    /// <summary>
    ///     the support email
    /// </summary>
    public string SupportEmail = "hello@galnetra.example";
}
