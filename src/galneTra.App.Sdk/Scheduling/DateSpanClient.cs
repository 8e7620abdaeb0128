/*
 * Wraps the resilient HTTP client for date spans, typed by the date span model and its create and
 * update forms, and adds one filtered listing.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Scheduling.DateSpans;
using galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms;
using System.Text.Json;

namespace galneTra.App.Sdk.Scheduling;

public class DateSpanClient(ResilientHttpClient resilientHttpClient,JsonSerializerOptions jsonSerializerOptions) 
    : ResilientHttpClient<DateSpanModel, DateSpanCreateForm, DateSpanUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// Passes its own name, "All", together with the filter actions, and returns the results as an
    /// async sequence to consume with await foreach.
    /// </summary>
    public IAsyncEnumerable<DateSpanModel> All(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<DateSpanModel>(nameof(All));
}
