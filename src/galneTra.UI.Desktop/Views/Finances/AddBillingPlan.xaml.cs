/*
 * Opens a billing plan form for a group's campaign, either a new plan or an existing one loaded by
 * id. Loading runs on the dispatcher after construction. A new plan needs a campaign and a group,
 * and a campaign that has already ended is refused.
 */
using System;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.Invoices.Forms;
using galneTra.Platform.WPF.Shared.Extensions;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;

namespace galneTra.UI.Desktop.Views.Finances;

public partial class AddBillingPlan : FormBase<AddBillingPlan>
{
    public AddBillingPlan(Id? groupId, Id? campaignId, Id? id = default)
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        // Load Entity.

        Dispatcher.InvokeAsync(async () =>
        {
            // Initialize new.

            Title = Lang.Billing;

            // With no id a new plan is built, and only this path runs the checks, so an existing
            // plan still loads when its campaign has ended.
            if (id.IsEmpty())
            {
                if (campaignId.IsEmpty())
                {
                    // The form is closed before the error is awaited, so the message appears with
                    // the form already gone.
                    App.CloseForm(this);

                    await App.ShowError(Lang.AddBill_Select_a_campaign);

                    return;
                }

                if (groupId.IsEmpty())
                {
                    App.CloseForm(this);

                    await App.ShowError(Lang.AddBill_Select_a_group);

                    return;
                }

                var campaign = await Get<CampaignClient>().ByIdAsync(campaignId);

                // This compares with local time, so a campaign that ended yesterday is refused
                // while one ending later today still accepts a new plan.
                if (campaign.EndsOn < DateTime.Now)
                {
                    App.CloseForm(this);

                    await App.ShowError(string.Format(Lang.AddBill_New_bill_can_not_be_added_because__0__have_ended_, campaign.Name));

                    return;
                }

                _form.DataContext = new CreateBillingPlanForm
                {
                    Name = null,
                    GroupId = groupId.GetValueOrDefault(),
                    CampaignId = campaignId.GetValueOrDefault()
                };
            }

            // Load existing.

            else
            {
                _form.DataContext = await Get<BillingPlanClient>().ByIdAsync(id);
            }
        });
    }

    protected override async void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        // _form holds either a CreateBillingPlanForm or the record loaded by id, and Save is given
        // both the create and update form types.
        await Save<BillingPlanClient, BillingPlanModel, CreateBillingPlanForm, UpdateBillingPlanForm>(_form);
    }
}
