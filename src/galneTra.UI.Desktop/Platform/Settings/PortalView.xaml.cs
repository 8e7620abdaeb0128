/*
 * Shows whether the portal account is connected and, when it is, the SMS balance and delivery
 * counts. Refresh is the one place that redraws the panel: it runs the first time the view becomes
 * visible and one second after logout. The login and open-portal buttons only open a page in the
 * browser, and each click is logged.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Portal;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Portal.ViewModels.Definitions;

namespace galneTra.UI.Desktop.Platform.Settings;

/// <summary>
/// Interaction logic for PortalView.xaml
/// </summary>
public partial class PortalView : IRefresh
{
    public PortalView()
    {
        InitializeComponent();

        {
            // Captured by the handler below, so only the first time the view becomes visible loads
            // the panel; later shows keep what is already drawn.
            var isLoaded = false;

            IsVisibleChanged += (_, args) =>
            {
                if (isLoaded || args.NewValue is false) return;

                isLoaded = true;

                Dispatcher.InvokeAsync(Refresh);
            };
        }
    }

    private async void Login_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick<PortalView>(this);

        App.OpenUrl(SdkSetting.OpenDesktopPage);
    }

    private async void Logout_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick<PortalView>(this);

        App.Settings.Portal.Disconnect();

        // Refresh reads IsConnected one second after Disconnect is called.
        await Task.Delay(1000);

        Refresh();
    }

    private void Open_Portal_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick<PortalView>(this);

        App.OpenUrl(SdkSetting.SmsPage);
    }

    public void Refresh()
    {
        if (App.Settings.Portal.IsConnected)
        {
            _connected_text.Text = R.You_are_currently_logged_in_as_;
            _connected_text.Foreground = Brushes.Gray;
            _connected_email_text.Text = App.Settings.Portal.Email;
            _open_portal.Visibility = Visibility.Visible;
            _login_button.Visibility = Visibility.Collapsed;
            _logout_button.Visibility = Visibility.Visible;

            /* SMS */

            App.Run(() => App.GetOrDefault<DeliveryBatchClient>().Report(), report =>
            {
                // Runs when the report arrives; a null report leaves the SMS fields as they were.
                if (report is null) return;

                _sms_balance_text.Text = report.Balance.ToString();

                // A balance of 0 or below is shown in light coral, e.g. 0 turns coral while 5
                // stays gray.
                _sms_balance_text.Foreground = report.Balance <= 0 ? Brushes.LightCoral : Brushes.Gray;

                _sms_delivered_text.Text = report.Delivered.ToString();
                _sms_failed_text.Text = report.DeliveryFailed.ToString();

                // The reverse of the balance rule: any failed delivery, even 1, turns the count
                // coral.
                _sms_failed_text.Foreground = report.DeliveryFailed <= 0 ? Brushes.Gray : Brushes.LightCoral;
            }, null, null, _ => { });
        }
        else
        {
            // The SMS fields are left untouched here, so they keep the last values from a
            // connected refresh.
            _connected_text.Text = R.Disconnected_from_service_account;
            _connected_text.Foreground = Brushes.LightCoral;
            _connected_email_text.Text = string.Empty;
            _open_portal.Visibility = Visibility.Collapsed;
            _login_button.Visibility = Visibility.Visible;
            _logout_button.Visibility = Visibility.Collapsed;
        }
    }
}
