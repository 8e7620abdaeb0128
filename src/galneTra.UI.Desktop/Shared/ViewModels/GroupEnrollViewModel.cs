/*
 * Lists the enrollments of one group within one campaign and switches the empty-state texts
 * between three cases: no group; group and campaign both chosen; and a group with no campaign when
 * the workspace has no campaigns. Each fetched enrollment gets this view model's read and write
 * rights copied onto it before it is added to Items. Changes to CampaignId or GroupId are
 * throttled and deduplicated, used to set the texts, and then forwarded to trigger the command.
 */
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Shared.ViewModels;


public class GroupEnrollViewModel : ReactiveListView<EnrollmentModel, EnrollmentClient>
{
    public GroupEnrollViewModel(GroupClient client, CampaignClient campaigns)
    {
        Title = R.Enrollments;
        TitleText = R.No_Enrollment_Yet;
        DescriptionText = R.Students_enrolled_in_this_class_will_show_up_here;
        LeftActionText = R.Import_From_Excel;
        RightActionText = R.Enroll_A_Student;

        // Both lambdas read the backing fields when the query runs. The guard is true only when
        // both ids are non-empty.
        Command = Of(() => client.Enrolled(e => { e.GroupId = _groupId; }, e => { e.CampaignId = _campaignId; }),
                this.WhenAnyValue(e => e.CampaignId, e => e.GroupId)
                    .Select(e => !e.Item1.IsEmpty && !e.Item2.IsEmpty),
                item =>
                {
                    // The rights come from this view model. When CanWrite is false, CanFail and
                    // CanAccept are forced off as well. Each item is appended to Items here, one
                    // at a time.
                    item!.CanRead = CanRead;
                    item!.CanWrite = CanWrite;

                    if (!item!.CanWrite)
                    {
                        item!.CanFail = false;
                        item!.CanAccept = false;
                    }

                    Items.Add(item);
                }
                , null);

        Command.InvokeCommand(this.WhenAnyValue(e => e.CampaignId, e => e.GroupId)
                        .Throttle(TimeSpan.FromMilliseconds(500), ReactiveUI.RxSchedulers.MainThreadScheduler)
                        .DistinctUntilChanged()
                        .Do(async e =>
                        {
                            try
                            {


                                // With no group, the view shows an empty state with a bare title
                                // and no import action. RightActionText keeps whatever value it
                                // last had.
                                if (e.Item2.IsEmpty)
                                {
                                    TitleText = R.No_Enrollment_Yet;
                                    DescriptionText = string.Empty;
                                    LeftActionText = null;
                                    UxState = UxState.Empty;
                                    return;

                                }
                                // When both ids are set, the default texts are restored, since an
                                // earlier no-group or no-campaign pass may have cleared or
                                // replaced them.
                                if (!e.Item1.IsEmpty && !e.Item2.IsEmpty)
                                {
                                    TitleText = R.No_Enrollment_Yet;
                                    DescriptionText = R.Students_enrolled_in_this_class_will_show_up_here;
                                    LeftActionText = R.Import_From_Excel;
                                    RightActionText = R.Enroll_A_Student;

                                }

                                // Example: GroupId set, CampaignId empty, and AnyAsync false for
                                // the workspace from App.Settings leads below to the add-campaign
                                // prompt. If the workspace does have campaigns, the method returns
                                // and the texts stay as they were.
                                if (!e.Item1.IsEmpty ||
                                    await campaigns.AnyAsync(App.Settings.Workspace.Id))
                                    return;

                                UxState = UxState.Empty;
                                TitleText = R.No_Academic_Campaign_Yet;
                                DescriptionText = R.Add_an_academic_campaign_first__then_you_can_start_enrolling_students;
                                LeftActionText = R.Add_A_Campaign;
                                RightActionText = null;
                            }
                            catch (Exception ex)
                            {
                                WpfLogger.Log(ex);
                            } }).Select(_ => Unit.Default));
    }

    public string? SearchText
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    private Id _campaignId;
    public Id CampaignId
    {
        get => _campaignId;
        set => this.RaiseAndSetIfChanged(ref _campaignId, value);
    }

    private Id _groupId;
    public Id GroupId
    {
        get => _groupId;
        set => this.RaiseAndSetIfChanged(ref _groupId, value);

    }
}
