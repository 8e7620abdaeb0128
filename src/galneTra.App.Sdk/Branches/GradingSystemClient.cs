/*
 * Queries grading systems over HTTP on top of the generic resilient client. It returns a filtered
 * stream, a single filtered result, or the one tied to an event id.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Branches.GradingSystems.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Branches;

public class GradingSystemClient(ResilientHttpClient httpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<GradingSystemModel, GradingSystemCreateForm, GradingSystemUpdateForm>(httpClient, jsonSerializerOptions)
{
    public IAsyncEnumerable<GradingSystemModel> All(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<GradingSystemModel>(nameof(All));

    /// <summary>
    /// Takes the same filter actions as All but reads one model instead of enumerating.
    /// </summary>
    public Task<GradingSystemModel> Get(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).GetAsync<GradingSystemModel>(nameof(Get));
    /// <summary>
    /// The event id is sent through To rather than as a filter.
    /// </summary>
    public Task<GradingSystemModel> ByEvent(Id eventId)
        => Http.To(eventId).GetAsync<GradingSystemModel>(nameof(ByEvent));
}
