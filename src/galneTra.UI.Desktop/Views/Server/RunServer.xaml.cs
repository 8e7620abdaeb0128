/*
 * Asks the host service for the local server state once, on construction, and switches between a
 * loading and info layout and a panel showing the LAN and internet addresses. When the server is
 * up, each address is formatted as an http URL on port 80. Clicking an address copies it, and a
 * button shares both by email together with the client download link and the landing page. The
 * status check runs on a background task, and all control changes are sent back through the
 * Dispatcher.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using MaterialDesignThemes.Wpf;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.WPF.Shared.Server;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Server
{
    public partial class RunServer
    {
        public RunServer()
        {
            InitializeComponent();

            Tracky.TrackPageView(this);

            _info_block.Visibility = Visibility.Visible;
            _main_grid.DataContext = this;

            CheckStatus();
        }

        private void CheckStatus()
        {
            // Runs off the UI thread. The result is applied inside Dispatcher.InvokeAsync because
            // WPF controls may only be changed on their own thread.
            Task.Run(async () =>
            {
                try
                {
                    var serverState = await App.GetOrDefault<IHostService>().State();

                    await Dispatcher.InvokeAsync(async () =>
                    {
                        if (serverState.IsOk())
                        {
                            _ip_panel.Visibility = Visibility.Visible;
                            // The chained assignment hides both the loading panel and the info block
                            // in one step.
                            _loading_panel.Visibility = _info_block.Visibility = Visibility.Hidden;
                            var ip = NetworkHelper.GetLanIp();
                            _ip_internal.Text = ip.ToString().IsBlank() ? Lang.Utils_Not_connected_to_local_network : $"http://{ip}:80";
                            // The public address is awaited inside the dispatcher callback, so the LAN
                            // text is already shown while it loads.
                            var ip2 = await NetworkHelper.GetPublicIp();
                            _ip_internet.Text = ip2.IsBlank() ? Lang.Utils_Not_connected_to_internet : $"http://{ip2}:80";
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
            });
        }

        private void Open_link_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
        }

        private void Copy_link_OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            Clipboard.SetText(new UpdateSetting().ClientDownloadLink);
        }

        [Localizable(false)]
        private void Send_email_OnClick(object sender, RoutedEventArgs e)
        {
            // The whole mailto string, with the localized subject, body and current address texts,
            // is escaped in one pass so spaces and line breaks survive in the URI.
            var encodedText = Uri.EscapeUriString($"mailto:?subject={Lang.Download_galneTra}&body={Lang.galneTra_is_a_modern_school_management_software__download_it_from_this_link_}{new UpdateSetting().ClientDownloadLink}\r\n\r\n{Lang.Connect_to_our_server_using}\r\n{Lang.Local_______}{_ip_internal.Text}\r\n{Lang.Internet____}{_ip_internet.Text}\r\n\r\n{Lang.Learn_more_at_}{new UpdateSetting().LandingPage}");

            App.OpenUrl(new Uri(encodedText));
            e.Handled = true;
        }

        private void _ip_internet_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Copies whatever the block shows, which may be the not-connected message instead of
            // an address.
            Clipboard.SetText(_ip_internet.Text);
            App.ShowToast(Lang.Public_IP_is_copied_to_the_clipboard);
        }

        private void _ip_internal_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Clipboard.SetText(_ip_internal.Text);
            App.ShowToast(Lang.LAN_IP_is_copied_to_the_clipboard);
        }
    }
}
