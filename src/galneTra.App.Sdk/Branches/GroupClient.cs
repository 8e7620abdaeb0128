/*
 * Reads groups and their related tracks, campaigns and enrollments over HTTP, on the generic
 * resilient client whose Http builder every method shares. Filtered queries pass their actions to
 * With, and id lookups pass the id to To. Each request is named after its method with nameof, so
 * renaming a method changes the name that is sent.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Branches;

public class GroupClient(ResilientHttpClient resilientHttpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<GroupModel, GroupCreateForm, GroupUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    public IAsyncEnumerable<GroupModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<GroupModel>(nameof(Query));

    /// <summary>
    /// Has the same signature and return type as Query, and only the request name differs.
    /// </summary>
    public IAsyncEnumerable<GroupModel> By(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<GroupModel>(nameof(By));

    public IAsyncEnumerable<GroupModel> TrackGroupsExcept(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<GroupModel>(nameof(TrackGroupsExcept));

    public IAsyncEnumerable<TrackModel> TracksExcept(Id groupId)
        => Http.To(groupId).EnumerateAsync<TrackModel>(nameof(TracksExcept));

    /// <summary>
    /// Returns one dictionary with string keys and Id values, read whole rather than streamed.
    /// </summary>
    public Task<Dictionary<string, Id>> GroupsDictionary(Id trackId)
        => Http.To(trackId).GetAsync<Dictionary<string, Id>>(nameof(GroupsDictionary));

    public IAsyncEnumerable<CampaignModel> Campaigns(Id groupId)
        => Http.To(groupId).EnumerateAsync<CampaignModel>(nameof(Campaigns));

    /// <summary>
    /// Filtered like the group queries, but it yields enrollment models.
    /// </summary>
    public IAsyncEnumerable<EnrollmentModel> Enrolled(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<EnrollmentModel>(nameof(Enrolled));

    public IAsyncEnumerable<TrackGroupsModel> GroupThree(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<TrackGroupsModel>(nameof(GroupThree));

    /// <summary>
    /// Mirrors the filter and result type of GroupThree, differing only in the request name.
    /// </summary>
    public IAsyncEnumerable<TrackGroupsModel> StaffGroupThree(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<TrackGroupsModel>(nameof(StaffGroupThree));

}
