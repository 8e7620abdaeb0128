using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.WPF.Shared.Server;
using galneTra.App.Network;
using System;
using System.Runtime;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.UI.Desktop.Platform.Settings.Server;

/// <summary>
/// Represents the settings panel used for starting and managing a local server, including displaying network
/// information and server status.
/// </summary>
/// <remarks>RunServer provides controls to initiate a server session, display progress, and show the local and
/// internet-accessible IP addresses. It is typically used to enable network connectivity or remote access for
/// applications that require a local server instance. Network connection details and server status are updated
/// automatically and can be copied or shared with users as needed. This control is suitable for scenarios such as
/// server administration, network troubleshooting, or enabling local-network services.</remarks>
public partial class RunServer : UserControl
{
    /// <summary>
    /// Initializes a new instance of the RunServer class and sets up its initial state.
    /// </summary>
    /// <remarks>This constructor prepares the RunServer control by initializing UI components, registering
    /// the view with the logging system, and refreshing server status. Call this constructor when creating a new
    /// RunServer instance in a WPF application.</remarks>
    public RunServer()
    {
        // The info block starts visible and stays so until CheckStatus decides which panel
        // replaces it.
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        _info_block.Visibility = Visibility.Visible;
        _main_grid.DataContext = this;
        CheckStatus();
    }
    /// <summary>
    /// The host state is read off the UI thread, and controls are touched only inside the
    /// dispatcher call. When the state is OK, only the IP panel is shown. Otherwise only the info
    /// block is shown.
    /// </summary>
    private void CheckStatus()
    {
        new Task(async () =>
        {
            try
            {
                var serverState = await App.GetOrDefault<IHostService>().State();
                await Dispatcher.InvokeAsync(async () =>
                {
                    if (serverState.IsOk())
                    {
                        _ip_panel.Visibility = Visibility.Visible;
                        _loading_panel.Visibility = _info_block.Visibility = Visibility.Hidden;
                        var lanIP = NetworkHelper.GetLanIp();
                        _ip_internal.Text = lanIP.ToString().IsEmpty() ? R.Utils_Not_connected_to_local_network : $"http://{lanIP}:80";

                        // The public IP is awaited inside the dispatcher callback, so the LAN address
                        // is already displayed while this lookup runs.
                        string? ip = await NetworkHelper.GetPublicIp();
                        _ip_internet.Text = ip.IsEmpty() ? R.Utils_Not_connected_to_internet : $"http://{ip}:80";
                    }
                    else
                    {
                        _info_block.Visibility = Visibility.Visible;
                        _ip_panel.Visibility = _loading_panel.Visibility = Visibility.Hidden;
                    }
                });
            }
            catch (Exception)
            {
                _ = Dispatcher.InvokeAsync(() =>
                {
                    _info_block.Visibility = Visibility.Visible;
                    _ip_panel.Visibility = _loading_panel.Visibility = Visibility.Hidden;
                });
            }

        }).Start();
    }
    private void Open_link_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
    }
    private void Copy_link_OnClick(object sender, RoutedEventArgs routedEventArgs)
    {
        // This copies the client download link, not either server address.
        Clipboard.SetText(new UpdateSetting().ClientDownloadLink);
    }
    [System.ComponentModel.Localizable(false)]
    private void Send_email_OnClick(object sender, RoutedEventArgs e)
    {
        // The body embeds the current text of the two IP blocks. If a not-connected message is
        // showing, that message is what gets mailed. The whole string is escaped before it is
        // built into a Uri.
        var link = Uri.EscapeUriString($"mailto:?subject={R.Download_galneTra}&body={R.galneTra_is_a_modern_school_management_software__download_it_from_this_link_}{new UpdateSetting().ClientDownloadLink}\r\n\r\n{R.Connect_to_our_server_using}\r\n{R.Local_______}{_ip_internal.Text}\r\n{R.Internet____}{_ip_internet.Text}\r\n\r\n{R.Learn_more_at_}{new UpdateSetting().LandingPage}");
        App.OpenUrl(new Uri(link));
        // Handled stops the click from bubbling to parent elements.
        e.Handled = true;
    }
    private void _ip_internet_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // This copies the displayed text, which may be a not-connected message rather than a URL.
        Clipboard.SetText(_ip_internet.Text);
        App.ShowToast(R.Public_IP_is_copied_to_the_clipboard);
    }
    private void _ip_internal_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        Clipboard.SetText(_ip_internal.Text);
        App.ShowToast(R.LAN_IP_is_copied_to_the_clipboard);
    }

}
