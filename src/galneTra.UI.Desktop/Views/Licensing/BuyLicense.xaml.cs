/*
 * Sends a licence order for the current school and opens portal pages in the browser. The PayPal
 * button raises the Save command, which sends the CreateOrderForm held in DataContext with its
 * channel set to Portal. On success it records the order, tells the user to look for a PayPal
 * receipt by email and closes the form with the order. On failure it logs the error and shows a
 * message with the business contact address. The two other buttons open portal pages built from
 * the SDK base address.
 */
using galneTra.UI.Desktop.Components.Base;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Telemetry;
using Icon = galneTra.Platform.Standard.Enums.Icon;
using System.Windows.Input;
using galneTra.App.Sdk.Cms;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Portal.Standard;
using galneTra.Portal.ViewModels.Orders.Forms;
using MaterialDesignColors;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Geo.Standard;

namespace galneTra.UI.Desktop.Views.Licensing;

/// <summary>
///     Interaction logic for BuyLicense.xaml
/// </summary>
public partial class BuyLicense : FormBase<BuyLicense>
{
    public BuyLicense(string pricingNumber = null, string pricingName = null)
    {
        InitializeComponent();
        // pricingName is recorded with the page view.
        Tracky.TrackPageView(this, nameof(BuyLicense), ("pricingName", pricingName));
    }


    private async void Use_Paypal(object sender, ExecutedRoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // DataContext must already hold a CreateOrderForm. The "with" expression sends a copy that
        // differs only in Channel, so data keeps its own channel and is the object that gets
        // serialized and passed to CloseForm.
        var data = (CreateOrderForm) DataContext;


        await App.Get<LicenseClient>()
            .AddAsync(((CreateAccountForm)App.Settings.Account).SchoolId, data with
            {
                Channel = OrderChannel.Portal
            }).Then(() =>
            {
                Tracky.TrackSucess(this, nameof(Use_Paypal),
                    ("CreateOrderForm", System.Text.Json.JsonSerializer.Serialize(data)));

                App.ShowAlert(Lang.License_request_sent_successfully_,
                    string.Format(Lang.Please_check_your_email__0__for_a_receipt_from_PayPal_,
                        data.Account.Address.Email),
                    string.Format(Lang.For_any_questions__please_contact__0__, App.Settings.Business.Email));
                App.CloseForm(this, data);
            }, async e =>
            {
                Loggy.Log(e);
                Tracky.TrackFailure(this, nameof(Use_Paypal),
                    ("CreateOrderForm", System.Text.Json.JsonSerializer.Serialize(data)));

                await App.ShowError(Lang.Failed_to_send_license_request_,
                    Lang.Ensure_that_you_are_connected_to_the_internet_and_try_again_ +
                    Environment.NewLine +
                    Lang.If_the_problem_persists_please_contact_us_at_ + App.Settings.Business.Email);
            });
    }

    /// <summary>
    /// Opens the portal's servers page with the machine id, name and domain as query values; the
    /// domain value is the machine domain and user name joined by "/". The machine id is awaited
    /// before the address is built.
    /// </summary>
    async void Hyperlink_OnRequestNavigate(object a, RoutedEventArgs __)
    {
        var uri = SdkSetting.Uri;
        var machineId = await App.Settings.Machine.Id;
        App.OpenUrl(uri.With($"/portal/servers?" +
                             $"Id={machineId}" +
                             $"&Name={App.Settings.Machine.Name}" +
                             $"&Domain={App.Settings.Machine.Domain}/{App.Settings.Machine.UserName}"
        ));
    }

    private void Hyperlink_connect_account(object sender, RoutedEventArgs e)
    {
        App.OpenUrl(SdkSetting.Uri.With("/portal/open_desktop"));
    }
}
