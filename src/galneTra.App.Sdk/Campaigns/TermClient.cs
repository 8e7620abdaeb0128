/*
 * Adds a filtered term query to the generic resilient client, which is typed for terms and their
 * forms.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Campaigns;

public class TermClient(ResilientHttpClient resilientHttpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<TermModel, TermCreateForm, TermUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// Follows the same pattern as SectionClient.Query: filters go to With and the request name is
    /// "Query".
    /// </summary>
    public IAsyncEnumerable<TermModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<TermModel>($"{nameof(Query)}");
}
