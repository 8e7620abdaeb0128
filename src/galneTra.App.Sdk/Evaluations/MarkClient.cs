/*
 * Sealed client for marks on the generic base with the mark model and forms. Single values come
 * through GetAsync and sequences through EnumerateAsync. Ids are routed via To, while named
 * parameters and filter callbacks go via With. Every operation takes its name from its method
 * through nameof, so renaming a method changes what is requested.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Evaluations.Marks.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.App.Sdk.Evaluations
{
    public sealed class MarkClient : ResilientHttpClient<MarkModel, MarkCreateForm, MarkUpdateForm>
    {
        public MarkClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : base(resilientHttpClient, jsonSerializerOptions) { }

        /// <summary>
        /// Sends the discipline id through To and reads back a bool.
        /// </summary>
        public Task<bool> AnyMark(Id disciplineId) => Http.To(disciplineId).GetAsync<bool>(nameof(AnyMark));

        public Task<string> Title(Id examId) => Http.To(examId).GetAsync<string>(nameof(Title));

        public IAsyncEnumerable<MarkModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<MarkModel>(nameof(All));

        /// <summary>
        /// Avg streams StudentRank items, while Average below returns a single pair of doubles; the
        /// two are separate operation names.
        /// </summary>
        public IAsyncEnumerable<StudentRank> Avg(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<StudentRank>(nameof(Avg));

        public Task<KeyValue<double, double>> Average(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<KeyValue<double, double>>(nameof(Average));

        public Task<KeyValue<double, double>> Gpa(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<KeyValue<double, double>>(nameof(Gpa));

        /// <summary>
        /// Takes no filters: the evaluation id alone, via To, selects the marks.
        /// </summary>
        public IAsyncEnumerable<MarkModel> ByEvaluation(Id evaluationId) => Http.To(evaluationId).EnumerateAsync<MarkModel>(nameof(ByEvaluation));

        /// <summary>
        /// The school id goes through To and the optional schedule id through With with its name,
        /// so callers may pass null.
        /// </summary>
        public IAsyncEnumerable<KeyValue<int>> NotNotified(Id schoolId, Id? scheduleId) => Http.To(schoolId).With(scheduleId, nameof(scheduleId)).EnumerateAsync<KeyValue<int>>(nameof(NotNotified));

        /// <summary>
        /// Adds both id arrays by name before the filter callbacks. It returns one StudentRank
        /// rather than a stream like Avg.
        /// </summary>
        public Task<StudentRank> Rank(Id[] disciplineIds, Id[] activityIds, params Action<QueryFilter>[] queryFilterFuncs) => Http.With(nameof(disciplineIds), disciplineIds).With(nameof(activityIds), activityIds).With(queryFilterFuncs).GetAsync<StudentRank>(nameof(Rank));
    }
}
