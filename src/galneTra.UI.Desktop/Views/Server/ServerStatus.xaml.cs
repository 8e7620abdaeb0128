/*
 * Checks whether the configured server URI is reachable. When it is, both of this machine's
 * addresses, LAN and public, are shown in green; when it is not, both fields show a not-reachable
 * message in red. The check runs on a background task, and only the final text and colour changes
 * are sent to the UI thread.
 */
using System;
using System.Windows.Media;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Server
{
    public partial class ServerStatus
    {
        public ServerStatus()
        {
            InitializeComponent();

            Tracky.TrackPageView(this);

            CheckStatus();
        }

        private void CheckStatus()
        {
            Task.Run(async () =>
            {
                bool isServerReachable;
                string lanIp;
                string internetIp;

                try
                {
                    isServerReachable = await NetworkHelper.IsReachable(App.Settings.ServerUri);

                    // Addresses are looked up only after a successful reachability check, so an
                    // unreachable server also skips the public address request.
                    if (isServerReachable)
                    {
                        lanIp = NetworkHelper.GetLanIp().ToString();
                        internetIp = await NetworkHelper.GetPublicIp();
                    }
                    else
                    {
                        lanIp = Lang.Server_is_not_reachable;
                        internetIp = Lang.Server_is_not_reachable;
                    }
                }
                catch (Exception)
                {
                    isServerReachable = false;
                    lanIp = Lang.Server_is_not_reachable;
                    internetIp = Lang.Server_is_not_reachable;
                }

                // Both locals are assigned in every branch before this point, so the UI callback
                // only copies the values and picks a colour.
                await Dispatcher.InvokeAsync(() =>
                {
                    _ip_internal.Text = lanIp;
                    _ip_internet.Text = internetIp;

                    if (isServerReachable)
                    {
                        _ip_internal.Foreground = Brushes.Green;
                        _ip_internet.Foreground = Brushes.Green;
                    }
                    else
                    {
                        _ip_internal.Foreground = Brushes.Red;
                        _ip_internet.Foreground = Brushes.Red;
                    }
                });
            });
        }
    }
}
