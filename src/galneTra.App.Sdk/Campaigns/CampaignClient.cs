/*
 * Lists campaigns and their terms over HTTP on top of the generic resilient client.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Campaigns;

public class CampaignClient(ResilientHttpClient resilientHttpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<CampaignModel, CampaignCreateForm, CampaignUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// The interpolated string is the same as nameof(All).
    /// </summary>
    public IAsyncEnumerable<CampaignModel> All(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<CampaignModel>($"{nameof(All)}");

    /// <summary>
    /// campaignId may be null and goes to To, while date goes to With. When date is omitted it is
    /// default(DateTimeOffset), not the current time.
    /// </summary>
    public IAsyncEnumerable<TermModel> Terms(Id? campaignId, DateTimeOffset date = default)
        => Http.To(campaignId).With(date).EnumerateAsync<TermModel>(nameof(Terms));
}
