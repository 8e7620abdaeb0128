/*
 * Client for courses, built on the shared generic HTTP client for CourseModel. A course is
 * addressed by a group and discipline pair. Query can leave out compulsory, optional or additional
 * courses through flags sent as query values, together with the caller's filter actions.
 */
using System.Text.Json;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.App.Sdk.Studies;

public class CourseClient : ResilientHttpClient<CourseModel, CourseCreateForm, CourseUpdateForm>
{
    public CourseClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions)
        : base(resilientHttpClient, jsonSerializerOptions)
    {
    }

    /// <summary>
    /// Each flag reaches the server under its parameter name through nameof. A call that passes
    /// only filter actions binds to the shorter overload below, which sends every flag as false.
    /// </summary>
    public IAsyncEnumerable<CourseModel> Query(bool excludeCompulsory = false, bool excludeOptional = false, bool excludeAdditional = false, params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(excludeCompulsory, nameof(excludeCompulsory))
               .With(excludeOptional, nameof(excludeOptional))
               .With(excludeAdditional, nameof(excludeAdditional))
               .With(queryFilterFuncs)
               .EnumerateAsync<CourseModel>(nameof(this.Query));

    /// <summary>
    /// All the courses the filters name, none left out by the flags above.
    /// </summary>
    public IAsyncEnumerable<CourseModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
        => Query(false, false, false, queryFilterFuncs);

    /// <summary>
    /// Group id first, then discipline id. DisciplineClient.Delete takes the same two ids in the
    /// opposite order, so the argument order differs between the two clients.
    /// </summary>
    public Task<CourseModel> Get(Id groupId, Id disciplineId)
        => Http.To(groupId, disciplineId).GetAsync<CourseModel>(nameof(this.Get));

    public Task Delete(Id groupId, Id disciplineId)
        => Http.To(groupId, disciplineId).DeleteAsync(nameof(this.Delete));
}
