/*
 * Loads the billing plans of one class group in one academic campaign into a reactive list.
 * Changes to GroupId or CampaignId pass through a throttled stream that invokes Command. Command's
 * query lambdas read the backing fields when it runs, so each reload uses the ids current at that
 * moment.
 */
namespace galneTra.UI.Desktop.ViewModels;

using App.Sdk.Finances;
using Humanizer;
using Platform.Geo.Standard;
using Platform.Standard.Models.Indentifier;
using Platform.ViewModels.Finances.Invoices;
using Platform.ViewModels.Finances.Installments;
using ReactiveListView = Platform.WPF.Shared.ViewModels.ReactiveListView<BillingPlanModel>;

public class GroupInvoicesViewModel : ReactiveListView
{
    private Id? _campaignId;
    private Id? _groupId;
    private string? _searchText;

    public GroupInvoicesViewModel(BillingPlanClient client)
    {
        Title          = Lang.Billing_Plans;
        TitleText      = Lang.No_Billing_Found;
        DescriptionText = string.Format(Lang.GroupInvoicesViewModel_GroupInvoicesViewModel_Billing_plans_allow_students_to_pay_for_their_courses_in_installments__0_When_enrolling__a_student_can_choose_a_billing_plan_that_best_suit_them__1_Some_can_chose_to_pay_in_full__others_in_monthly__quarterly_or_yearly_installments__2_, 
                    Environment.NewLine, Environment.NewLine, Environment.NewLine);

        ActionText      = Lang.Add_A_Billing;

        // The two lambdas fill the campaign and group filters from the fields at run time, not
        // from values captured here.
        Command = Of(() => client.Query(e =>
        {
            e.CampaignId = _campaignId;
        }, e =>
        {
            e.GroupId = _groupId;
        }), this.WhenAnyValue(e => e.GroupId, e => e.CampaignId).Select(e =>
        {
            // GroupId must be non-null and non-empty; a null CampaignId becomes default(Id) before
            // its IsEmpty check. Any failing pair also sets UxState to Error.
            if (e.Item1 is { IsEmpty: false } && !e.Item2.GetValueOrDefault().IsEmpty)
            {
                return true;
            }

            UxState = Platform.Models.Shared.Enums.UxState.Error;

            return false;
        }));

        // The 500 ms throttle merges quick successive changes, such as setting the group and then
        // the campaign, into one reload. DistinctUntilChanged skips a pair equal to the last one.
        this.WhenAnyValue(e => e.GroupId, e => e.CampaignId).Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler).DistinctUntilChanged().Select(_ => Unit.Default).InvokeCommand(Command!);
    }
    
    public string? SearchText
    {
        get => _searchText;
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }

    public Id? CampaignId
    {
        get => _campaignId;
        set => this.RaiseAndSetIfChanged(ref _campaignId, value);
    }

    public Id? GroupId
    {
        get => _groupId;
        set => this.RaiseAndSetIfChanged(ref _groupId, value);
    }
}
