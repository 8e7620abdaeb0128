/*
 * Opens a fee-line form in one of three modes, chosen by which ids the constructor gets: a new fee
 * for a student, a new fee for a billing plan, or an edit of an existing fee. The two create modes
 * bind a zero-amount CreateInvoiceItemForm to the grid, and edit mode binds the fetched item
 * itself. In plan mode the plan and then its campaign are loaded, and the campaign's dates bound
 * the due-date picker and set the default due date. Executed hands the grid to the base form's
 * Save.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Finances.InvoiceItems.Forms;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Shared.Cultures;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;

namespace galneTra.UI.Desktop.Views.Finances;


/// <summary>
/// Interaction logic for AddInvoiceItem.xaml
/// </summary>
public partial class AddInvoiceItem : FormBase<AddInvoiceItem>
{
    public AddInvoiceItem(Id invoiceId = default, Id studentId = default, Id groupId = default, Id campaignId = default, Id idEdit = default)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        Title = Lang.Fee;
        // An empty idEdit means a new fee is being created, and a non-empty studentId then takes
        // precedence over the plan ids.
        if (idEdit.IsEmpty)
        {
            if (!studentId.IsEmpty)
            {
                // The student lookup runs in the background while the form is bound immediately
                // below, so a student who is not found closes the form only after it has been
                // shown.
                App.Run(App.Get<StudentClient>().ByIdAsync(studentId), async (result) =>
                {
                    if (result == null)
                    {
                        App.CloseForm(this);
                        await App.ShowError(Lang.AddFee_Select_a_student);
                    }
                });
                this._form.DataContext = new CreateInvoiceItemForm()
                {
                    StudentId = studentId,
                    Amount = new()
                    {
                        Value = 0,
                        Country = App.Settings.Account.Preference.Culture.Country,
                        Currency = App.Settings.Account.Preference.Culture.Currency,
                    },
                    DueOn = DateTime.Now
                };
                return;
            }
            // The campaign lookup needs the plan's CampaignId, so it runs only after the plan
            // arrives; both calls are wrapped in NoThrow, and the handler checks each result for
            // null.
            App.Run(App.Get<BillingPlanClient>().Get(invoiceId, groupId, campaignId).NoThrow(),
                billingPlan => App.Get<CampaignClient>().ByIdAsync(billingPlan?.CampaignId).NoThrow(),
                   async (result) =>
                   {
                       var (bill, campaign) = result;
                       if (bill == null)
                       {
                           App.CloseForm(this);
                           await App.ShowError(Lang.AddFee_Select_a_bill);
                           return;
                       }
                       if (campaign == null)
                       {
                           App.CloseForm(this);
                           await App.ShowError(string.Format(Lang.AddFee_Please_select_a_campaign_));
                           return;
                       }
                       // The picker shows only dates from three months before the campaign starts
                       // to three months after it ends; for example, a campaign from September 1
                       // to June 30 shows June 1 through September 30.
                       _date_due_on.DisplayDateStart = campaign.StartOn.LocalDateTime().AddMonths(-3);
                       _date_due_on.DisplayDateEnd = campaign.EndsOn.LocalDateTime().AddMonths(3);
                       // The due date defaults to the campaign start while that start is still
                       // ahead, and otherwise to now, so the default is never earlier than the
                       // current time.
                       this._form.DataContext = new CreateInvoiceItemForm()
                       {
                           PlanId = invoiceId,
                           Amount = new Platform.Models.Shared.MoneyModel()
                           {
                               Value = 0,
                               Country = App.Settings.Account.Preference.Culture.Country,
                               Currency = App.Settings.Account.Preference.Culture.Currency,
                           },
                           DueOn = campaign.StartOn > DateTime.Now ? campaign.StartOn.LocalDateTime() : DateTime.Now
                       };
                   });
            return;
        }

        SubTitle = Lang.Editing;
        // Editing binds the fetched model directly and sets no picker range or default amount.
        App.Run(App.Get<InvoiceItemClient>().ByIdAsync(idEdit), (result) =>
        {
            this._form.DataContext = result;
        });
    }

    /// <summary>
    /// Save receives the grid, whose DataContext is whichever object the constructor bound for the
    /// chosen mode.
    /// </summary>
    protected override async void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        await Save<InvoiceItemClient, InvoiceItemModel, CreateInvoiceItemForm, UpdateInvoiceItemForm>(_form);
    }

}
