using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.WPF.Shared.Server;
using galneTra.App.Network;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace galneTra.UI.Desktop.Platform.Settings.Server;

/// <summary>
/// Represents a user control that displays the current server connection status, including IP addresses and
/// connectivity state.
/// </summary>
/// <remarks>ServerStatus provides a visual indicator of server reachability and connection type within a WPF
/// application. The control automatically updates its display when refreshed, showing whether the server is accessible
/// over the local network (LAN) or the internet. This control can be integrated into settings panels, dashboards, or
/// diagnostics interfaces to inform users of network and server state.</remarks>
public partial class ServerStatus : UserControl, IRefresh
{
    /// <summary>
    /// Initializes a new instance of the ServerStatus class and sets up the user interface components.
    /// </summary>
    /// <remarks>Call this constructor to create a new ServerStatus instance. The constructor automatically
    /// initializes the UI and refreshes the server status information for display.</remarks>
    public ServerStatus()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        // Refresh runs in the background, so the constructor returns before any status is shown.
        Refresh();
    }

    /// <summary>
    /// Refreshes the server status display asynchronously by updating the IP addresses and connection status
    /// indicators.
    /// </summary>
    /// <remarks>This method checks the reachability of the configured server and updates the LAN and internet
    /// IP addresses displayed in the UI. If the server is reachable, it displays the local and public IP addresses
    /// and sets the IP text color to green. If the server is not reachable, it displays a
    /// localized message and sets the IP text color to red. The method runs asynchronously and does not block the caller.
    /// IP address retrieval and UI updates are performed on separate threads to maintain responsiveness.</remarks>
    public void Refresh()
    {
        Task.Run(async () =>
        {
            bool isServerReachable;
            string lanIp;
            string internetIp;

            try
            {
                // A missing endpoint is passed on as null through the null-forgiving operator. How
                // that is handled depends on IsLive.
                isServerReachable = await NetworkHelper.IsLive(App.Settings.ServerEndpoint?.Uri!);

                // Addresses are looked up only when the server answers. Otherwise both lines show the
                // same not-reachable message and no network lookup is made.
                if (isServerReachable)
                {
                    lanIp = NetworkHelper.GetLanIp().ToString();
                    var getExternalIp = NetworkHelper.GetPublicIp();
                    internetIp = await getExternalIp;
                }
                else
                {
                    lanIp = R.Server_is_not_reachable;
                    internetIp = R.Server_is_not_reachable;
                }
            }
            catch (Exception)
            {
                isServerReachable = false;
                lanIp = R.Server_is_not_reachable;
                internetIp = R.Server_is_not_reachable;
            }

            // All control updates happen on the dispatcher, because the values above are computed
            // on a background task.
            await Dispatcher.InvokeAsync(() =>
            {
                _ip_lan.Text = lanIp;
                _ip_internet.Text = internetIp;
                // The user name is shown as domain/user whether or not the server is reachable.
                _name.Text = Environment.UserDomainName + '/' + Environment.UserName;

                // Green or red follows reachability only, not whether an address lookup returned
                // text.
                if (isServerReachable)
                {
                    _ip_lan.Foreground = Brushes.Green;
                    _ip_internet.Foreground = Brushes.Green;
                }
                else
                {
                    _ip_lan.Foreground = Brushes.Red;
                    _ip_internet.Foreground = Brushes.Red;
                }
            });

        });
    }
}
