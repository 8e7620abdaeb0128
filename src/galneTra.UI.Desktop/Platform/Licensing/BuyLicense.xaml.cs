/*
 * Code-behind for a license purchase form. It reads an order form from its DataContext and submits
 * a copy marked for the PayPal invoice channel to the license client, under the current workspace
 * organization. It then either shows a receipt notice and closes with the order, or logs the
 * failure and shows a contact message. Two hyperlinks open fixed portal pages.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Portal;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Platform.Licensing;

/// <summary>
/// Interaction logic for BuyLicense.xaml
/// </summary>
public partial class BuyLicense : FormBase<BuyLicense, AccountClient, AccountModel, AccountCreateForm, AccountUpdateForm>
{
    public BuyLicense(string pricingNumber = null, string pricingName = null)
    {
        InitializeComponent();
        // Only the pricing name goes into the page-view event.
        WpfLogger.TrackPageView(this, nameof(BuyLicense), ("pricingName", pricingName));
    }
    
    async void Use_Paypal(object sender, ExecutedRoutedEventArgs a)
    {
        WpfLogger.TrackClick(this, nameof(Use_Paypal));
        // A DataContext of any other type makes this cast throw before any request is sent.
        var orderCreateForm = 
            (Portal.ViewModels.Orders.Forms.OrderCreateForm)DataContext;

        var client = App.Get<LicenseClient>();
        var organizationId = ((AccountCreateForm)App.Settings.Workspace.Account).OrganizationId;
        // The with expression sends a copy whose Channel is PayPalInvoice. orderCreateForm itself
        // keeps its own channel, and that unchanged form is what both tracking events serialize
        // and what is passed on close.
        await client.AddAsync(organizationId, 
                orderCreateForm with { Channel = OrderChannel.PayPalInvoice })
            .Then(() =>
            {
                WpfLogger.TrackSucess(this, nameof(Use_Paypal), 
                    ("OrderCreateForm", System.Text.Json.JsonSerializer.Serialize(orderCreateForm)));
                // The receipt address comes from the order's account address, and the contact
                // address comes from the business settings.
                App.ShowAlert(galneTra.Academics.ViewModels.Resources.R.License_request_sent_successfully_, 
                    string.Format(galneTra.Academics.ViewModels.Resources.R.Please_check_your_email__0__for_a_receipt_from_PayPal_, 
                        ((AddressUpdateForm)orderCreateForm.Account.Address).Email), 
                    string.Format(galneTra.Academics.ViewModels.Resources.R.For_any_questions__please_contact__0__, 
                        App.Settings.Business.Email)
                );
                
                // Closing happens only in the success branch, so after a failure the form stays
                // open.
                App.CloseForm(this, orderCreateForm);
            }, 
            async e =>
            {
                WpfLogger.Log(e);
                WpfLogger.TrackFailure(this, nameof(Use_Paypal), 
                    ("OrderCreateForm", System.Text.Json.JsonSerializer.Serialize(orderCreateForm)));
                await App.ShowError(galneTra.Academics.ViewModels.Resources.R.Failed_to_send_license_request_, 
                    galneTra.Academics.ViewModels.Resources.R.Ensure_that_you_are_connected_to_the_internet_and_try_again_ + Environment.NewLine +
                    galneTra.Academics.ViewModels.Resources.R.If_the_problem_persists_please_contact_us_at_ + App.Settings.Business.Email);
            });
    }

    async void Hyperlink_OnRequestNavigate(object a, RoutedEventArgs __)
        => App.OpenUrl(Portal.ViewModels.Definitions.SdkSetting.LicenseLink);
    
    private void Hyperlink_connect_account(object sender, RoutedEventArgs e)
        => App.OpenUrl(Portal.ViewModels.Definitions.SdkSetting.OpenDesktopPage);
}
public class BuyLicenseViewModel
{
}
