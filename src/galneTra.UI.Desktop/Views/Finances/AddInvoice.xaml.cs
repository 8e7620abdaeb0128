/*
 * Opens a billing-plan form in create or edit mode, chosen by whether id is empty. Setup is queued
 * on the dispatcher, so it runs after the constructor returns. In create mode it checks the
 * campaign and group and the campaign end date, and on failure closes the form and shows an error.
 * On success it sets the form's DataContext, which Executed later hands to the generic Save.
 */
using System;
using System.Windows.Input;
using galneTra.UI.Desktop.Components.Base;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.Invoices.Forms;

namespace galneTra.UI.Desktop.Views.Finances
{
    /// <summary>
    ///     Interaction logic for AddInvoice.xaml
    /// </summary>
    public partial class AddInvoice : FormBase<AddInvoice>
    {
        #region Constructors

        /// <summary>
        ///     Creates a new form.
        /// </summary>
        public AddInvoice(Id groupId, Id campaignId, Id id = default)
        {
            InitializeComponent();

            Tracky.TrackPageView(this);

            // Because InvokeAsync queues this lambda, the caller gets the form back before any
            // check or load has run.
            Dispatcher.InvokeAsync(async () =>
            {
                Title = Lang.New_Billing;

                // Only create mode validates, so editing an existing plan skips the campaign
                // end-date check.
                if (id.IsEmpty)
                {
                    if (campaignId == Id.Empty)
                    {
                        // The form is closed first and the error is awaited afterwards, and return
                        // stops any DataContext from being set.
                        App.CloseForm(this, null);

                        await App.ShowError(Lang.AddBill_Select_a_campaign);
                        return;
                    }
                    if (groupId == Id.Empty)
                    {
                        App.CloseForm(this, null);

                        await App.ShowError(Lang.AddBill_Select_a_group);
                        return;
                    }

                    var campaign = await App.Get<CampaignClient>().ByIdAsync(campaignId);
                    // This compares against local time, so a campaign whose EndsOn was yesterday
                    // is rejected.
                    if (campaign.EndsOn < DateTime.Now)
                    {
                        App.CloseForm(this, null);

                        await App.ShowError(string.Format(Lang.AddBill_New_bill_can_not_be_added_because__0__have_ended_, campaign.Name));
                        return;
                    }

                    // Name starts null; only the group and campaign from the constructor are
                    // filled in.
                    _form.DataContext = new CreateBillingPlanForm
                    {
                        Name = null,
                        GroupId = groupId,
                        CampaignId = campaignId
                    };
                }
                else
                {
                    _form.DataContext = await App.Get<BillingPlanClient>().ByIdAsync(id);
                }
            });
        }

        #endregion

        #region Data Binding

        protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // _form's DataContext holds either the new create form or the loaded model, and the
            // create and update form types are both supplied.
            await Save<BillingPlanClient, BillingPlanModel, CreateBillingPlanForm, UpdateBillingPlanForm>(_form);
        }

        #endregion
    }
}
