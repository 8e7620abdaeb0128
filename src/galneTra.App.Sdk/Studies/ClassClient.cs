/*
 * Client for classes, built on the shared generic HTTP client for ClassModel. A single class is
 * fetched by a discipline and activity pair rather than by its own id, and Query streams classes
 * that match the caller's filter actions.
 */
using System.Text.Json;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Classes;
using galneTra.Academics.ViewModels.Studies.Classes.Forms;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.App.Sdk.Studies;

public class ClassClient : ResilientHttpClient<ClassModel, ClassCreateForm, ClassUpdateForm>
{
    public ClassClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions)
        : base(resilientHttpClient, jsonSerializerOptions)
    {
    }

    /// <summary>
    /// Both ids go into the path, discipline first, then activity.
    /// </summary>
    public Task<ClassModel> Get(Id? disciplineId, Id? activityId)
        => Http.To(disciplineId, activityId).GetAsync<ClassModel>(nameof(this.Get));

    public IAsyncEnumerable<ClassModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<ClassModel>(nameof(this.Query));
}
