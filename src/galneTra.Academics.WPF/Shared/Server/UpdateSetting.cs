/*
 * Holds update settings: the check interval, store download links, landing page, support contact
 * and an update base URL chosen from the build branch. ClientDownloadLink picks the UWP or desktop
 * link on each read, from whether the app runs as a UWP package.
 */
using System.Net.NetworkInformation;
using System.Windows;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Settings.Definition;
using galneTra.Portal.ViewModels.Definitions;

namespace galneTra.Academics.WPF.Shared.Server;

[Setting]
public record UpdateSetting
{
    static readonly string[] _updateBranches = ["main", "dev"];

    public readonly int UpdateFrequencyMnt = 15; // 15mn
    public readonly string ClientDesktopDownloadLink = "https://apps.microsoft.com/detail/STORE_PRODUCT_ID?hl=en-us&gl=US&ocid=pdpshare";

    public readonly string ClientUwpDownloadLink = "https://apps.microsoft.com/detail/STORE_PRODUCT_ID?hl=en-us&gl=US&ocid=pdpshare";

    public bool IsUwp => FilesHelper.IsUwp();

    public readonly string LandingPage = "https://home.example/";
    /// <summary>
    /// The build branch is appended only when it is one of the listed branches. Any other value
    /// falls back to main, so the URL always ends in one of two paths.
    /// </summary>
    public static string UpdateUrl => "https://cdn.updates.example/" + (_updateBranches.Contains(AssemblyHelper.BuildBranch) ? AssemblyHelper.BuildBranch : "main");

    public string SupportEmail = "support@contoso.example";
    public string ClientDownloadLink => IsUwp ? ClientUwpDownloadLink : ClientDesktopDownloadLink;
}
