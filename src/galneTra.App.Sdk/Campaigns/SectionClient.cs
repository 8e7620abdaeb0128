/*
 * Adds a filtered section query to the generic resilient client, which is typed for sections and
 * their create and update forms.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections.Forms;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Campaigns;

public class SectionClient(ResilientHttpClient resilientHttpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<SectionModel, SectionCreateForm, SectionUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// Each filter action is handed to With, and the interpolated name is just "Query".
    /// </summary>
    public IAsyncEnumerable<SectionModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<SectionModel>($"{nameof(Query)}");
}
