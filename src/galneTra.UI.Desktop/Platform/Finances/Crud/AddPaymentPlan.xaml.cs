/*
 * Attaches a billing plan to a group within a campaign, or edits an existing group plan. The
 * constructor queues its setup on the Dispatcher. When adding, it checks the campaign and group
 * ids and refuses a campaign that has ended. It then lists the campaign's plans not yet linked to
 * the group and binds a GroupPaymentPlanCreateForm. When editing, it hides the selection controls
 * and binds the fetched record. Executed validates whichever form type is bound, clears the unused
 * half of a create form, and then passes the form to Save.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Platform.Finances.Crud;

/// <summary>
///     Interaction logic for AddPaymentPlan.xaml
/// </summary>
public partial class AddPaymentPlan
{
    public AddPaymentPlan(Id? groupId, Id? campaignId, Id? id = null)
    {
        InitializeComponent();

        this.TrackPageView();

        // Setup runs after the constructor returns, so the window is already constructed when any
        // check below closes it.
        Dispatcher.InvokeAsync(async () =>
        {
            Title = R.Billing;

            Description = R.GroupInvoicesViewModel_GroupInvoicesViewModel_Billing_plans_allow_students_to_pay_for_their_courses_in_installments__0_When_enrolling__a_student_can_choose_a_billing_plan_that_best_suit_them__1_Some_can_chose_to_pay_in_full__others_in_monthly__quarterly_or_yearly_installments__2_;

            //When adding a new payment plan
            if (id.IsEmpty())
            {
                if (campaignId.IsEmpty())
                {
                    // Each failed check closes the form with a null result first, then shows the
                    // error and stops setup.
                    App.CloseForm(this, null);
                    await App.ShowError(R.AddBill_Select_a_campaign);
                    return;
                }

                if (groupId.IsEmpty())
                {
                    App.CloseForm(this, null);
                    await App.ShowError(R.AddBill_Select_a_group);
                    return;
                }

                var campaign = await App.Get<CampaignClient>().ByIdAsync(campaignId);
                // The end date is compared with local time, so a campaign whose EndsOn is earlier
                // than now counts as ended.
                if (campaign.EndsOn < DateTime.Now)
                {
                    App.CloseForm(this, null);
                    await App.ShowError(string.Format(R.AddBill_New_bill_can_not_be_added_because__0__have_ended_, campaign.Name));
                    return;
                }

                var existingPlans = await App.Get<GroupPaymentPlanClient>()
                    .Query(e => e.CampaignId = campaignId).ToListAsync();

                // These are the plan ids already linked to this group; for example, if the
                // campaign has plans A, B and C and the group has A, the list offers B and C.
                var existingPlansForGroup = existingPlans
                    .Where(p => p.GroupId == groupId)
                    .Select(p => p.PaymentPlanId).ToHashSet();

                // DistinctBy keeps a plan linked to several groups from appearing once per link.
                _existing_plans.ItemsSource = existingPlans
                    .Where(p => !existingPlansForGroup.Contains(p.PaymentPlanId))
                    .Select(p => p.PaymentPlan)
                    .DistinctBy(p => p.Id)
                    .ToList();

                // The new plan is created under the same campaign the window was opened for.
                _form.DataContext = new GroupPaymentPlanCreateForm
                {
                    GroupId = groupId.GetValueOrDefault(),
                    PaymentPlan = new PaymentPlanCreateForm { CampaignId = campaignId.GetValueOrDefault() }
                };
            }
            else
            {
                // Editing keeps the plan that is already linked, so the controls for choosing
                // another plan are hidden.
                _create_new_radio.Visibility = Visibility.Collapsed;
                _select_existing_radio.Visibility = Visibility.Collapsed;
                _existing_plans.Visibility = Visibility.Collapsed;

                _form.DataContext = (await App.Get<GroupPaymentPlanClient>()
                    .ByIdAsync(id)).Reset();
            }
        });
    }

    /// <summary>
    /// A failed check shows an error and returns without saving; otherwise the bound form goes to
    /// Save, whichever branch matched.
    /// </summary>
    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (_form.DataContext is GroupPaymentPlanModel model)
        {
            if (string.IsNullOrWhiteSpace(model.PaymentPlan?.Name))
            {
                await App.ShowError($"{Lang.Name} {R.Is_required}");
                return;
            }
        }
        else if (_form.DataContext is GroupPaymentPlanCreateForm createModel)
        {
            // If this radio is unchecked or null, the form is treated as creating a new plan and
            // needs a name.
            if (_select_existing_radio.IsChecked == true)
            {
                if (createModel.PaymentPlanId.IsEmpty())
                {
                    await App.ShowError(R.AddFee_Select_a_bill);
                    return;
                }

                // Clearing the unused half means only the chosen id, or only the new plan, is sent
                // to Save.
                createModel.PaymentPlan = null;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(createModel.PaymentPlan?.Name))
                {
                    await App.ShowError($"{Lang.Name} {R.Is_required}");
                    return;
                }

                createModel.PaymentPlanId = null;
            }
        }

        await Save(_form);
    }
}
