/*
 * Shows the machine's user plus its LAN and internet addresses, coloured by whether the configured
 * server URI answers. Refresh runs at construction and checks reachability in the background. It
 * looks up the addresses only when the server is reachable, then writes all three texts and
 * colours on the UI thread.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Settings.Server
{
    /// <summary>
    /// Interaction logic for ServerStatus.xaml
    /// </summary>
    public partial class ServerStatus : UserControl, IRefresh
    {
        public ServerStatus()
        {
            InitializeComponent();

            this.TrackPageView();

            Refresh();
        }


        public void Refresh()
        {
            Task.Run
            (
                async () =>
                {
                    bool isServerReachable;
                    string lanIp;
                    string internetIp;

                    try
                    {
                        isServerReachable = await NetworkHelper.IsReachable(App.Settings.ServerUri);

                        // When the server cannot be reached, both address fields get the same
                        // not-reachable message, and the public address lookup is skipped.
                        lanIp = isServerReachable
                            ? NetworkHelper.GetLanIp().ToString()
                            : Lang.Server_is_not_reachable;

                        internetIp = isServerReachable
                            ? await NetworkHelper.GetPublicIp()
                            : Lang.Server_is_not_reachable;
                    }
                    catch (Exception)
                    {
                        isServerReachable = false;
                        lanIp = Lang.Server_is_not_reachable;
                        internetIp = Lang.Server_is_not_reachable;
                    }

                    await Dispatcher.InvokeAsync
                    (
                        () =>
                        {
                            _ip_lan.Text = lanIp;
                            _ip_internet.Text = internetIp;
                            // The user is shown as domain/name, e.g. OFFICE/admin.
                            _name.Text = $"{Environment.UserDomainName}/{Environment.UserName}";

                            // Green means reachable and red means not; both address lines always
                            // share one colour.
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
                        }
                    );
                }
            );
        }
    }
}
