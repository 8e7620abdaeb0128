/*
 * Lists the students enrolled in one class group for one campaign and explains what to do when the
 * list can't be filled. Changes to CampaignId and GroupId pass through one throttled stream. It
 * first updates the guidance texts, then invokes Command only when both ids are set. Command
 * fetches enrollments and sets each item's permissions before adding it.
 */
namespace galneTra.UI.Desktop.ViewModels;

using App.Sdk.Branches;
using App.Sdk.Campaigns;
using App.Sdk.Security;
using Platform.Geo.Standard;
using Platform.Models.Shared;
using Platform.Models.Shared.Enums;
using Platform.Standard.Models.Indentifier;
using Platform.Standard.Models.Processing;
using Platform.ViewModels.Admissions.Enrollments;
using ReactiveListView = Platform.WPF.Shared.ViewModels.ReactiveListView<Platform.ViewModels.Admissions.Enrollments.EnrollmentModel>;

public class GroupEnrollViewModel : ReactiveListView
{
    private Id          _campaignId;
    private Id          _groupId;
    private string?     _searchText;

    public GroupEnrollViewModel(GroupClient client, CampaignClient campaigns)
    {
        Title              = Lang.Enrollments;
        TitleText          = Lang.No_Enrollment_Yet;
        DescriptionText    = Lang.Students_enrolled_in_this_class_will_show_up_here;
        ActionText         = Lang.Import_From_Excel;

        // Each fetched item takes its read and write flags from the user's enrollment permissions;
        // without write, the accept and fail actions are switched off. All flags are set before
        // the item is added to Items.
        Command = Of(() => client.Enrolled(_groupId, _campaignId), this.WhenAnyValue(e => e.CampaignId, e => e.GroupId).Select(e =>
        {
            return !e.Item1.IsEmpty && !e.Item2.IsEmpty;
        }), item =>
        {
            item.CanRead  = App.Has(EntityKind.Enrollment, EntityAction.Read);
            item.CanWrite = App.Has(EntityKind.Enrollment, EntityAction.Write);

            if (!item.CanWrite)
            {
                item.CanFail = false;
                item.CanAccept = false;
            }

            Items.Add(item);
        });

        // Do receives an async lambda, so it runs as async void. The stream goes on to Where and
        // the command without waiting for the campaign lookup, and the catch keeps a failed lookup
        // from escaping unhandled.
        this.WhenAnyValue(e => e.CampaignId, e => e.GroupId).Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler).DistinctUntilChanged().Do(async e =>
        {
            try
            {
                // A selected campaign restores the normal enrollment texts, replacing any campaign
                // guidance shown earlier.
                if (e.Item1 != Id.Empty)
                {
                    TitleText = Lang.No_Enrollment_Yet;
                    DescriptionText = Lang.Students_enrolled_in_this_class_will_show_up_here;
                    ActionText = Lang.Import_From_Excel;
                }

                // The lookup runs only when no campaign is selected. Example: an empty campaign
                // and a school with no campaigns fall through to the error state that asks for a
                // campaign first.
                if (e.Item1 != default || await campaigns.AnyAsync(App.Settings.Account!.SchoolId!))
                {
                    return;
                }

                UxState         = UxState.Error;
                TitleText       = Lang.No_Academic_Campaign_Yet;
                DescriptionText = Lang.Add_an_academic_campaign_first__then_you_can_start_enrolling_students;

                ActionText      = Lang.Add_A_Campaign;
            }
            catch (Exception exception)
            {
                Platform.WPF.Shared.Logging.Loggy.Log(exception);
            }
        }).Where(e => !e.Item1.IsEmpty && !e.Item2.IsEmpty).Select(_ => Unit.Default).InvokeCommand(Command!);
    }

    public string? SearchText
    {
        get => _searchText;
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }

    public Id CampaignId
    {
        get => _campaignId;
        set => this.RaiseAndSetIfChanged(ref _campaignId, value);
    }

    public Id GroupId
    {
        get => _groupId;
        set => this.RaiseAndSetIfChanged(ref _groupId, value);
    }
}
