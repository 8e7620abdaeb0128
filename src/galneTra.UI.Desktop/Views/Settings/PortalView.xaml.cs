/*
 * Shows whether the app is signed in to the online messaging account and, when it is, fills in the
 * text-message balance, delivered and failed counts. The view loads itself once, the first time it
 * becomes visible. Signing in is handed to the browser. Signing out disconnects the stored
 * account, waits, and repaints. Refresh is the single place that reads
 * App.Settings.Portal.IsConnected and decides which controls show. It also fetches the balance
 * report through App.Run, so the counts arrive later than the rest of the view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using galneTra.App.Sdk.Cms;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.MarketPlace.Inventories;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Portal.Standard;
using MahApps.Metro.IconPacks;

namespace galneTra.UI.Desktop.Views.Settings;

/// <summary>
///     Interaction logic for PortalView.xaml
/// </summary>
public partial class PortalView : UserControl, IRefresh
{
    public PortalView()
    {
        InitializeComponent();

        //================= Update UI =================
        var isLoaded = false;
        // The view is filled lazily: the first time it turns visible it runs Refresh, and the
        // captured isLoaded flag stops later show/hide cycles from running it again. Becoming
        // hidden (NewValue false) never triggers a load.
        IsVisibleChanged += (_, args) =>
        {
            if (isLoaded || args.NewValue is false)
                return;

            isLoaded = true;

            // Refresh is queued on the dispatcher, so it runs after this handler returns rather
            // than inside it.
            Dispatcher.InvokeAsync(Refresh);
        };
    }

    private async void Login_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick(nameof(Login_OnClick));

        // Sign-in happens on the service's desktop sign-in page in the browser; this view only
        // reflects the result the next time Refresh runs.
        App.OpenUrl(SdkSetting.Uri.With(relativePath: "portal/open_desktop"));
    }

    private async void Logout_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick(nameof(Logout_OnClick));

        App.Settings.Portal.Disconnect();

        // Waits one second after disconnecting before Refresh reads IsConnected again.
        await Task.Delay(1000);

        Refresh();
    }

    private void Open_Portal_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick(nameof(Open_Portal_OnClick));

        App.OpenUrl(SdkSetting.Uri.With(relativePath: "portal/sms"));
    }

    public void Refresh()
    {
        // The connected state decides the whole layout: the open-portal panel and log-out button
        // are shown, or the log-in button alone.
        if (App.Settings.Portal.IsConnected)
        {
            _connected_text.Text = Lang.You_are_currently_logged_in_as_;
            _connected_text.Foreground = Brushes.Gray;

            _connected_email_text.Text = App.Settings.Portal.Email;

            // The open-portal panel holds the SMS counts, so collapsing it when disconnected also
            // hides any numbers from an earlier report.
            _open_Portal.Visibility = Visibility.Visible;
            _login_button.Visibility = Visibility.Collapsed;
            _logout_button.Visibility = Visibility.Visible;

            //=============== Check balance ===============
            App.Run<InventoryBalance>
            (
                worker: () => App.GetOrDefault<DeliveryClient>().Report(),
                uiRunner: report =>
                {
                    // A null report leaves the previous counts on screen. The empty catchException
                    // handler means a failed fetch also changes nothing.
                    if (report is null) //Failure
                        return;

                    _sms_balance_text.Text = report.Balance.ToString();

                    // A balance of zero or below turns light coral, e.g. 0 is coral and 5 is gray.
                    _sms_balance_text.Foreground = report.Balance > 0
                        ? Brushes.Gray
                        : Brushes.LightCoral;

                    _sms_delivered_text.Text = report.Delivered.ToString();
                    _sms_failed_text.Text = report.DeliveryFailed.ToString();

                    // Failed deliveries use the opposite rule: any count above zero is coral.
                    _sms_failed_text.Foreground = report.DeliveryFailed > 0
                        ? Brushes.LightCoral
                        : Brushes.Gray;
                },
                catchException: _ => { }
            );
        }
        else
        {
            _connected_text.Text = Lang.Disconnected_from_service_account;
            _connected_text.Foreground = Brushes.LightCoral;

            _connected_email_text.Text = string.Empty;

            _open_Portal.Visibility = Visibility.Collapsed;
            _login_button.Visibility = Visibility.Visible;
            _logout_button.Visibility = Visibility.Collapsed;
        }
    }
}
