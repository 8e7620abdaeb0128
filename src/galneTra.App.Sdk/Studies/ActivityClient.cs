/*
 * Client for activities, built on the shared generic HTTP client for ActivityModel with its create
 * and update forms. Each method starts from Http, puts ids in the request path with To or query
 * values with With, and ends with a verb call named after the method itself through nameof. Room
 * links are added and removed per activity, and list results stream back as async sequences.
 */
using System.Text.Json;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.App.Sdk.Studies;


public class ActivityClient : ResilientHttpClient<ActivityModel, ActivityCreateForm, ActivityUpdateForm>
{
    public ActivityClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions)
        : base(resilientHttpClient, jsonSerializerOptions)
    {
    }

    /// <summary>
    /// The activity id and then the room id go into the path; Delete below uses the same order.
    /// </summary>
    public Task Add(Id id, Id roomId)
        => Http.To(id, roomId).PostAsync(nameof(this.Add));

    public Task Delete(Id id, Id roomId)
        => Http.To(id, roomId).DeleteAsync(nameof(this.Delete));

    /// <summary>
    /// Each flag is sent under its own parameter name through nameof, so renaming a parameter
    /// changes what the server receives. The filter actions are applied last, into one QueryFilter.
    /// </summary>
    public IAsyncEnumerable<ActivityModel> All(bool excludeAttendanceTaken = false, bool excludeGraded = false, bool excludeNonGraded = false, bool excludeStaffRequired = false, bool excludeRoomRequired = false, bool excludeNonRoomActivities = false, params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(excludeAttendanceTaken, nameof(excludeAttendanceTaken))
               .With(excludeGraded, nameof(excludeGraded))
               .With(excludeNonGraded, nameof(excludeNonGraded))
               .With(excludeStaffRequired, nameof(excludeStaffRequired))
               .With(excludeRoomRequired, nameof(excludeRoomRequired))
               .With(excludeNonRoomActivities,nameof(excludeNonRoomActivities))
               .With(queryFilterFuncs)
               .EnumerateAsync<ActivityModel>(nameof(this.All));

    /// <summary>
    /// All the activities the filters name, none left out by the flags above.
    /// </summary>
    public IAsyncEnumerable<ActivityModel> All(params Action<QueryFilter>[] queryFilterFuncs)
        => All(false, false, false, false, false, false, queryFilterFuncs);

    public IAsyncEnumerable<RoomModel> Rooms(Id? activityId)
        => Http.To(activityId).EnumerateAsync<RoomModel>(nameof(this.Rooms));

    /// <summary>
    /// Streams the activities the Seed endpoint returns for one school id.
    /// </summary>
    public IAsyncEnumerable<ActivityModel> Seed(Id? schoolId)
        => Http.To(schoolId).EnumerateAsync<ActivityModel>(nameof(this.Seed));
}
