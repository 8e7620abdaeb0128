/*
 * Lists the billing plans of one group in one campaign and reports when a load has finished. Both
 * ids are nullable. A guard built from them gates the query, a throttled and deduplicated stream
 * of their changes triggers it, and a completion callback sets UxState from Items and then raises
 * OnLoaded.
 */
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class GroupPaymentPlanViewModel : ReactiveListView<GroupPaymentPlanModel, GroupPaymentPlanClient>
{       
    public GroupPaymentPlanViewModel(GroupPaymentPlanClient client)
    {
        Title = R.Billing_Plans;
        TitleText = R.No_Billing_Found;

        // The resource string holds three placeholders, and each one is filled with the platform
        // line break so the explanation is split into separate paragraphs.
        DescriptionText = string.Format(R.GroupInvoicesViewModel_GroupInvoicesViewModel_Billing_plans_allow_students_to_pay_for_their_courses_in_installments__0_When_enrolling__a_student_can_choose_a_billing_plan_that_best_suit_them__1_Some_can_chose_to_pay_in_full__others_in_monthly__quarterly_or_yearly_installments__2_,
            System.Environment.NewLine,
            System.Environment.NewLine,
            System.Environment.NewLine);

        LeftActionText = R.Add_A_Billing;

        // The query lambdas read the nullable backing fields at query time, so they pass the
        // campaign and group ids as they are at that moment.
        Command = Of(() => client.Query(e => { e.CampaignId = _campaignId; }, e => { e.GroupId = _groupId; }),
                this.WhenAnyValue(e => e.GroupId, e => e.CampaignId)
                .Select(e =>
                {
                    // GroupId must be non-null and non-empty. A null CampaignId is tested through
                    // GetValueOrDefault, so it is checked as the default Id value.
                    if (e.Item1 is { IsEmpty: false } && !e.Item2.GetValueOrDefault().IsEmpty)
                        return true;

                    UxState = UxState.Empty;
                    return false;
                }),
                null, () =>
                {
                    // UxState is set before OnLoaded is raised, so handlers see the final state.
                    // For example, zero plans loaded gives Empty and three give Success.
                    UxState = Items.Any() ? UxState.Success : UxState.Empty;
                    OnLoaded?.Invoke(this, EventArgs.Empty);
                });

        Command.InvokeCommand(this.WhenAnyValue(e => e.GroupId, e => e.CampaignId)
            .Throttle(TimeSpan.FromMilliseconds(500), ReactiveUI.RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default));
    }
    /// <summary>
    /// This is a settable delegate property, not an event, so assigning it replaces any earlier
    /// handler. The ?.Invoke above copes with none being set.
    /// </summary>
    public EventHandler? OnLoaded { get; set; }
    public string? SearchText
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    private Id? _campaignId;
    public Id? CampaignId
    {
        get => _campaignId;
        set => this.RaiseAndSetIfChanged(ref _campaignId, value);
    }
    private Id? _groupId;
    public Id? GroupId
    {
        get => _groupId;
        set => this.RaiseAndSetIfChanged(ref _groupId, value);

    }
}
