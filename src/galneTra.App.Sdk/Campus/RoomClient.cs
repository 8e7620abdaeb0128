/*
 * Queries rooms and buildings over HTTP through the generic resilient client. All three calls take
 * filter actions and stream their results, and each request is named after its method with nameof.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Campus.Buildings;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.ViewModels.Campus.Rooms.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Campus;

public class RoomClient(ResilientHttpClient resilientHttpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<RoomModel, RoomCreateForm, RoomUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    public IAsyncEnumerable<RoomModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<RoomModel>(nameof(Query));

    /// <summary>
    /// Has the same filters and result type as Query, sent under the name "All".
    /// </summary>
    public IAsyncEnumerable<RoomModel> All(params Action<QueryFilter>[] queryFilterFuncs) 
        => Http.With(queryFilterFuncs).EnumerateAsync<RoomModel>(nameof(All));

    /// <summary>
    /// Streams building models through this room client, using the same filter style as the room
    /// queries.
    /// </summary>
    public IAsyncEnumerable<BuildingModel> Buildings(params Action<QueryFilter>[] queryFilterFuncs) 
        => Http.With(queryFilterFuncs).EnumerateAsync<BuildingModel>(nameof(Buildings));
}
