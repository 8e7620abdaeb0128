/*
 * Statistic client typed on KeyValue; unlike the other clients, it passes its own class name as a
 * third base argument, and StaffsByCampaign streams KeyValue items for one campaign id.
 */
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using System.Text.Json;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.App.Sdk.Hr;

public class StatisticClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) :
    ResilientHttpClient<KeyValue>(resilientHttpClient, jsonSerializerOptions, nameof(StatisticClient))
{
    public IAsyncEnumerable<KeyValue> StaffsByCampaign(Id campaignId)
    => Http.To(campaignId).EnumerateAsync<KeyValue>();
}
