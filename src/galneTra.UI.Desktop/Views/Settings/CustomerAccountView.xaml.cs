/*
 * Shows whether the desktop is connected to the customer account service and, when it is, fetches
 * and displays the message balance and the delivered and failed counts. Loading waits until the
 * view first becomes visible. UpdateConnectedState is the one place that switches the panels and
 * buttons between the connected and disconnected layouts, and both the visibility handler and
 * logout call it. Login and Open only open portal pages in the browser, so within this view the
 * state is refreshed only on first display and after logout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using galneTra.App.Sdk.Cms;
using galneTra.Cms.Standard;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Platform.ViewModels.MarketPlace.Inventories;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Views.Settings
{
    public partial class CustomerAccountView
    {
        public CustomerAccountView()
        {
            InitializeComponent();

            // Load info when the user navigates to the page
            //
            var isLoaded = false;
            // isLoaded makes this a one-shot refresh. Only the first time the view becomes visible
            // does it go through; later changes, including hiding (NewValue false), return early.
            IsVisibleChanged += (_, args) =>
            {
                // When user change the page, it's fire twice
                //
                if (isLoaded || args.NewValue is bool { } isNavigated && !isNavigated)
                    return;

                isLoaded = true;

                // Show actual info
                //
                Dispatcher.InvokeAsync(UpdateConnectedState);
            };
        }

        private async void Login_OnClick(object sender, RoutedEventArgs e)
        {
            Tracky.TrackClick(this);

            // Open website
            //
            App.OpenUrl(CmsSdkSetting.Uri.With("portal/open_desktop"));
        }

        private async void Logout_OnClick(object sender, RoutedEventArgs e)
        {
            Tracky.TrackClick(this);

            App.Settings.Cms.Disconnect();

            // UpdateConnectedState runs one second after Disconnect and re-reads IsConnected to
            // pick the layout.
            await Task.Delay(1000);

            // Reload connected state
            //
            UpdateConnectedState();
        }

        private void Open_CMS_OnClick(object sender, RoutedEventArgs e)
        {
            Tracky.TrackClick(this);

            // Open website
            //
            App.OpenUrl(CmsSdkSetting.Uri.With("portal/sms"));
        }

        /// <summary>
        /// Reads App.Settings.Cms.IsConnected and sets the texts and the visibility of the data
        /// panel and the login and logout buttons to match. Only the connected branch starts the
        /// delivery report fetch, and its callback fills the counters when the report arrives.
        /// </summary>
        private void UpdateConnectedState()
        {
            if (App.Settings.Cms.IsConnected)
            {
                _connected_text.Text = Lang.You_are_currently_logged_in_as_;
                _connected_text.Foreground = Brushes.Gray;
                _connected_email_text.Text = App.Settings.Cms.Email;
                _open_cms.Visibility = Visibility.Visible;
                _login_button.Visibility = Visibility.Collapsed;
                _logout_button.Visibility = Visibility.Visible;

                // Load CMS data
                //
                App.Run(() => App.GetOrDefault<DeliveryClient>()
                    .Report(), (InventoryBalance report) =>
                {
                    // A null report leaves the balance, delivered and failed texts as they were.
                    if (report is null)
                        return;

                    _sms_balance_text.Text = report.Balance.ToString();
                    // Zero or negative balance shows in light coral. For example, Balance 0 is
                    // coral and 5 is gray.
                    _sms_balance_text.Foreground = report.Balance > 0
                        ? Brushes.Gray
                        : Brushes.LightCoral;

                    _sms_delivered_text.Text = report.Delivered.ToString();
                    _sms_failed_text.Text = report.DeliveryFailed.ToString();
                    // The colours are the other way round from the balance: any failure, for
                    // example 1, shows coral, and 0 shows gray.
                    _sms_failed_text.Foreground = report.DeliveryFailed > 0
                        ? Brushes.LightCoral
                        : Brushes.Gray;

                });
            }
            else
            {
                _connected_text.Text = Lang.Disconnected_from_service_account;
                _connected_text.Foreground = Brushes.LightCoral;
                // Clearing the email keeps the previous account from showing after disconnect.
                _connected_email_text.Text = string.Empty;
                _open_cms.Visibility = Visibility.Collapsed;
                _login_button.Visibility = Visibility.Visible;
                _logout_button.Visibility = Visibility.Collapsed;
            }
        }
    }
}
