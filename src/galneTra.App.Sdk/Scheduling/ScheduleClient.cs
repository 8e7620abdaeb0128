/*
 * Client for schedules that covers deletion, exceptions, events, staff assignment, availability
 * checks, titles and generated plans, each built as a fluent request on Http. Scalar With calls
 * take the value first and the name second, while the array calls take the name first. The three
 * availability checks turn any exception into an Error instead of letting it propagate.
 */
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using System.Text.Json;
using academics = galneTra.Academics.ViewModels;

namespace galneTra.App.Sdk.Scheduling
{
    public class ScheduleClient : ResilientHttpClient<ScheduleModel, ScheduleCreateForm, ScheduleUpdateForm>
    {
        public ScheduleClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions)
            : base(resilientHttpClient, jsonSerializerOptions)
        { }


        /// <summary>
        /// Both the id and the date may be null; date defaults to null and is passed to With under
        /// the name "date" either way.
        /// </summary>
        public Task Delete(Id? id, DateTimeOffset? date = null) => Http.To(id)
                                                                .With(date, nameof(date))
                                                                .DeleteAsync();

        /// <summary>
        /// Sends exceptionDay as a named value and returns the bool that GetAsync yields.
        /// </summary>
        public Task<bool> PostException(Id scheduleId, DateTimeOffset exceptionDay) => Http.To(scheduleId)
                                                                                            .With(exceptionDay, nameof(exceptionDay))
                                                                                            .GetAsync<bool>();
        /// <summary>
        /// The schedule id and the day both go through To rather than With, so the day is not added
        /// as a named value.
        /// </summary>
        public Task<ScheduleEvent> Event(Id scheduleId, DateTimeOffset scheduleDay) => Http.To(scheduleId, scheduleDay)
                                                                                           .GetAsync<ScheduleEvent>();
        /// <summary>
        /// scheduleOwner defaults to ScheduleOwner.Group, so callers that omit it query by group;
        /// the date and the owner are both added as named values.
        /// </summary>
        public IAsyncEnumerable<ScheduleEvent> Query(Id ownerId, DateTimeOffset scheduleDate, ScheduleOwner scheduleOwner = ScheduleOwner.Group) => Http
                .To(ownerId)
                .With(scheduleDate, nameof(scheduleDate))
                .With(scheduleOwner, nameof(scheduleOwner))
                .EnumerateAsync<ScheduleEvent>();
        public Task Teacher(Id? scheduleId, Id? staffId) => Http.To(scheduleId, staffId).PutAsync();
        public IAsyncEnumerable<StaffModel> Supervisors(Id? scheduleId) => Http.To(scheduleId).EnumerateAsync<StaffModel>();
        /// <summary>
        /// nameof hands the string "Supervisors" to PutAsync, so renaming Supervisors changes the
        /// value passed here; because of params, ids may be empty.
        /// </summary>
        public Task AddSupervisor(Id scheduleId, params Id[] ids) => Http.To(scheduleId).With(nameof(ids), ids).PutAsync(nameof(Supervisors));
        public Task RemoveSupervisor(Id scheduleId, params Id[] ids) => Http.To(scheduleId).With(nameof(ids), ids).DeleteAsync(nameof(Supervisors));
        public IAsyncEnumerable<StaffModel> Graders(Id scheduleId) => Http.To(scheduleId).EnumerateAsync<StaffModel>();
        public Task AddGrader(Id scheduleId, params Id[] ids) => Http.To(scheduleId).With(nameof(ids), ids).PutAsync(nameof(Graders));
        public Task RemoveGrader(Id scheduleId, params Id[] ids) => Http.To(scheduleId).With(nameof(ids), ids).DeleteAsync(nameof(Graders));


        /// <summary>
        /// Returns Error.Ok when the request completes and otherwise wraps the caught exception in
        /// a new Error, so callers test the result rather than catching; forRequirement and a
        /// default scheduleId are still passed to With.
        /// </summary>
        public async Task<Error> IsGroupFree(Requirement? forRequirement, DayOfWeek[] weekDays, Id scheduleId = default, params Action<academics::QueryFilter>[] queryFilterFuncs)
        {
            try
            {
                await Http.With(queryFilterFuncs)
                          .With(forRequirement, nameof(forRequirement))
                          .With(scheduleId, nameof(scheduleId))
                          .With(nameof(weekDays), weekDays)
                          .GetAsync();
                return Error.Ok;
            }
            catch (Exception ex)
            { return new Error(ex); }
        }

        /// <summary>
        /// Follows the IsGroupFree pattern without the requirement, so the filters and weekDays
        /// alone describe the slot being checked.
        /// </summary>
        public async Task<Error> IsStaffFree(DayOfWeek[] weekDays, Id scheduleId = default, params Action<academics::QueryFilter>[] queryFilterFuncs)
        {
            try
            {
                await Http.With(queryFilterFuncs)
                          .With(scheduleId, nameof(scheduleId))
                          .With(nameof(weekDays), weekDays)
                          .GetAsync();
                return Error.Ok;
            }
            catch (Exception ex)
            { return new Error(ex); }
        }

        public async Task<Error> IsRoomFree(DayOfWeek[] weekDays, Id scheduleId = default, params Action<academics::QueryFilter>[] queryFilterFuncs)
        {
            try
            {
                await Http.With(queryFilterFuncs)
                          .With(scheduleId, nameof(scheduleId))
                          .With(nameof(weekDays), weekDays)
                          .GetAsync();
                return Error.Ok;
            }
            catch (Exception ex)
            { return new Error(ex); }
        }

        public Task<string> ScheduleTitle(Id groupId) => Http.To(groupId).GetAsync<string>();
        public Task<string> EvaluationTitle(Id groupId) => Http.To(groupId).GetAsync<string>();
        /// <summary>
        /// The collection expression wraps ownerId in a one-element array for To, and scheduleOwner
        /// is added as a named value, which sets this overload apart from ScheduleTitle(Id).
        /// </summary>
        public Task<string> ScheduleTitle(Id ownerId, ScheduleOwner scheduleOwner) => Http.To([ownerId]).With(scheduleOwner, nameof(scheduleOwner)).GetAsync<string>();
        public Task<string> AttendanceTitle(Id ownerId) => Http.To(ownerId).GetAsync<string>();
        /// <summary>
        /// The four By methods have the same body apart from their names; the filters the caller
        /// passes shape the events returned.
        /// </summary>
        public IAsyncEnumerable<ScheduleEvent> ByStudent(params Action<academics::QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<ScheduleEvent>();
        public IAsyncEnumerable<ScheduleEvent> ByStaff(params Action<academics::QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<ScheduleEvent>();
        public IAsyncEnumerable<ScheduleEvent> ByGroup(params Action<academics::QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<ScheduleEvent>();
        public IAsyncEnumerable<ScheduleEvent> ByAccount(params Action<academics::QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<ScheduleEvent>();
        /// <summary>
        /// Posts the generation form and streams the resulting events, while Plan posts the same
        /// form type and returns none.
        /// </summary>
        public IAsyncEnumerable<ScheduleEvent> Preview(GenerateScheduleForm generateScheduleForm) => Http.PostAndEnumerateAsync<ScheduleEvent>(generateScheduleForm);
        public Task Plan(GenerateScheduleForm generateScheduleForm) => Http.PostAsync(generateScheduleForm);
        public Task<string> CorrectionTitle(Id ownerId) => Http.To(ownerId).GetAsync<string>();
        public Task<bool> HasAnyJob(Id profileId) => Http.To(profileId).GetAsync<bool>();
        public IAsyncEnumerable<academics::Hr.TeachingModel> DisciplinesTeaching(params Action<academics::QueryFilter>[] queryFilterFuncs) => Http
                .With(queryFilterFuncs)
                .EnumerateAsync<academics::Hr.TeachingModel>();

        public IAsyncEnumerable<academics::Hr.TeachingModel> GroupsTeaching(params Action<academics::QueryFilter>[] queryFilterFuncs) => Http
                .With(queryFilterFuncs)
                .EnumerateAsync<academics::Hr.TeachingModel>();
    }
}
