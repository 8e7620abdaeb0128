/*
 * Client for lessons, built on the shared generic HTTP client for LessonModel. It adds only Query,
 * which folds the caller's filter actions into one QueryFilter and streams matching lessons.
 */
using System.Text.Json;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Studies.Lessons;
using galneTra.Academics.ViewModels.Studies.Lessons.Forms;
using galneTra.Platform.Standard.Http;

namespace galneTra.App.Sdk.Studies;

public class LessonClient : ResilientHttpClient<LessonModel, LessonCreateForm, LessonUpdateForm>
{
    public LessonClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions)
        : base(resilientHttpClient, jsonSerializerOptions)
    {
    }

    public IAsyncEnumerable<LessonModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<LessonModel>(nameof(this.Query));
}
