/*
 * Shows how other machines can reach the local server. When the control is built, it asks the host
 * service for its state in the background. If the server is running, it fills in the LAN address,
 * then the internet address; otherwise it shows the info block instead. The texts shown are reused
 * by the copy-on-click handlers and by the e-mail invitation. That invitation combines them with
 * UpdateSetting's client download link and landing page into a mailto link.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.WPF.Shared.Server;
using galneTra.Platform.WPF.Shared.Telemetry;
using MaterialDesignThemes.Wpf;

namespace galneTra.UI.Desktop.Views.Settings.Server;

/// <summary>
///     Interaction logic for RunServer.xaml
/// </summary>
public partial class RunServer
{
    public RunServer()
    {
        InitializeComponent();

        this.TrackPageView();

        //================= UI =================
        _info_block.Visibility = Visibility.Visible;
        // Binds the grid to this control, so bindings inside it resolve against its members.
        _main_grid.DataContext = this;
        CheckStatus();
    }

    private void CheckStatus()
    {
        // The state query starts on the thread pool, and all UI changes go back through
        // Dispatcher.InvokeAsync.
        Task.Run
        (
            async () =>
            {
                try
                {
                    //=============== Server State ==============
                    var serverState = await App.GetOrDefault<IHostService>().State();

                    await await Dispatcher.InvokeAsync
                    (
                        async () =>
                        {
                            //ok
                            if (serverState.IsOk())
                            {
                                //Set visibility
                                _ip_panel.Visibility = Visibility.Visible;

                                // The chained assignment hides both the loading panel and the info
                                // block in one statement.
                                _loading_panel.Visibility = _info_block.Visibility = Visibility.Hidden;

                                //Fetch LAN
                                var localIp = NetworkHelper.GetLanIp()!;

                                _ip_internal.Text = localIp.ToString().IsEmpty()
                                    ? Lang.Utils_Not_connected_to_local_network
                                    : $"http://{localIp}:{80}";

                                //Fetch Internet
                                var publicIp = await NetworkHelper.GetPublicIp();

                                _ip_internet.Text = publicIp.IsEmpty()
                                    ? Lang.Utils_Not_connected_to_internet
                                    : $"http://{publicIp}:{80}";
                            }

                            //failure
                            else
                            {
                                // If the state is not OK, only the info block stays; both the address
                                // panel and the loading panel are hidden.
                                _info_block.Visibility = Visibility.Visible;

                                _ip_panel.Visibility = _loading_panel.Visibility = Visibility.Hidden;
                            }
                        }
                    );
                }
                catch (Exception)
                {
                    _ = Dispatcher.InvokeAsync(() =>
                    {
                        _info_block.Visibility = Visibility.Visible;
                        _ip_panel.Visibility = _loading_panel.Visibility = Visibility.Hidden;
                    });
                }
            }
        );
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
        // The mailto has no recipient, so the mail client opens with subject and body filled in
        // and the user picks who to send it to. The body carries whatever the two address fields
        // show at that moment, including the not-connected texts.
        var uriString =
            $"mailto:?subject={Lang.Download_galneTra}&body={Lang.galneTra_is_a_modern_school_management_software__download_it_from_this_link_}{new UpdateSetting().ClientDownloadLink}\r\n\r\n{Lang.Connect_to_our_server_using}\r\n{Lang.Local_______}{_ip_internal.Text}\r\n{Lang.Internet____}{_ip_internet.Text}\r\n\r\n{Lang.Learn_more_at_}{new UpdateSetting().LandingPage}";

        // The string is escaped as a whole, so spaces and line breaks in the localized texts
        // become percent escapes that Uri accepts.
        var uri = new Uri(Uri.EscapeUriString(uriString));

        App.OpenUrl(uri);

        e.Handled = true;
    }

    private void _ip_internet_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Copies the displayed text, scheme and port included, then confirms with a toast that
        // does nothing when tapped.
        Clipboard.SetText(_ip_internet.Text);

        App.ShowToast(Lang.Public_IP_is_copied_to_the_clipboard, openOnTap: false);
    }

    private void _ip_internal_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Same as the internet address: copies the shown LAN text as it stands, even when it is
        // the not-connected message.
        Clipboard.SetText(_ip_internal.Text);

        App.ShowToast(Lang.LAN_IP_is_copied_to_the_clipboard, openOnTap: false);
    }
}
