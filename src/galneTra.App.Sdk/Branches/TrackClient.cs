/*
 * Reads tracks and track-related data over HTTP through the generic resilient client, with school,
 * student or track ids going to To and filters going to With.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Branches.Tracks.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Branches;

public class TrackClient(ResilientHttpClient resilientHttpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<TrackModel, TrackCreateForm, TrackUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    public IAsyncEnumerable<TrackModel> TrackRules(Id schoolId)
        => Http.To(schoolId).EnumerateAsync<TrackModel>(nameof(TrackRules));

    public IAsyncEnumerable<TrackModel> EligibleTracks(Id studentId)
        => Http.To(studentId).EnumerateAsync<TrackModel>(nameof(EligibleTracks));

    /// <summary>
    /// Reads a single int for the given id.
    /// </summary>
    public Task<int> GroupsCount(Id id)
        => Http.To(id).GetAsync<int>(nameof(GroupsCount));

    /// <summary>
    /// The interpolated string equals nameof(Query), so the request name is just "Query".
    /// </summary>
    public IAsyncEnumerable<TrackModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<TrackModel>($"{nameof(Query)}");

    /// <summary>
    /// Cycles arrive as one list, while Diplomas below streams its strings one at a time.
    /// </summary>
    public Task<List<string>> Cycles(Id schoolId)
        => Http.To(schoolId).GetAsync<List<string>>(nameof(Cycles));

    public IAsyncEnumerable<string> Diplomas(Id schoolId)
        => Http.To(schoolId).EnumerateAsync<string>(nameof(Diplomas));

    /// <summary>
    /// Reads one dictionary of string keys and int values for the id.
    /// </summary>
    public Task<Dictionary<string, int>> Levels(Id id)
        => Http.To(id).GetAsync<Dictionary<string, int>>(nameof(Levels));
}
