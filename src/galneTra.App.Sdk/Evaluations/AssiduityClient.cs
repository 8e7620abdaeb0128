/*
 * Exposes attendance and evaluation statistics from the server as typed async calls. Every method
 * follows one chain on the inherited Http builder: To attaches an entity id, With adds a named
 * scalar or the caller's QueryFilter actions, and GetAsync or EnumerateAsync finishes the request,
 * reading back either one value or a stream of models. The class declares no fields, so its
 * methods keep no state between calls and can be called in any order. The overloads that take an
 * account id differ from their parameterless forms only by the To step, except for the tardiness
 * count, which also switches to another operation name.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Evaluations.Assiduity;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.App.Sdk.Evaluations
{
    /// <summary>
    /// Every call in this client passes its own method name through nameof, so renaming a method,
    /// including the "WeekLy" spellings, changes the name sent to the server.
    /// </summary>
    public class AssiduityClient : ResilientHttpClient<AssiduityModel>
    {
        /// <summary>
        /// Takes the shared ResilientHttpClient and serializer options and passes both to the base
        /// through the two-argument base constructor, not the named one that NotificationClient
        /// uses. The Http builder the methods below rely on comes from that base.
        /// </summary>
        public AssiduityClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : base(resilientHttpClient, jsonSerializerOptions) { }

        /// <summary>
        /// The schedule date is sent under the parameter name "scheduleDate" alongside the schedule
        /// id.
        /// </summary>
        public IAsyncEnumerable<AssiduityModel> Attendants(Id scheduleId, DateTimeOffset scheduleDate) => Http.To(scheduleId).With(scheduleDate, nameof(scheduleDate)).EnumerateAsync<AssiduityModel>(nameof(Attendants));
        /// <summary>
        /// Same shape as MarkClient.Title: the exam id goes through To rather than With, and the
        /// reply is read as a plain string, so this client can fetch an exam title without going
        /// through MarkClient.
        /// </summary>
        public Task<string> Title(Id examId) => Http.To(examId).GetAsync<string>(nameof(Title));
        /// <summary>
        /// Defaults to excusing; pass false to send isExcused=false for the same ticket.
        /// </summary>
        public Task Excuse(Id ticketId, bool isExcused = true) => Http.To(ticketId).With(isExcused, nameof(isExcused)).PutAsync(nameof(Excuse));
        /// <summary>
        /// Query filters are applied after examsOnly. Each Action configures the same QueryFilter,
        /// and an empty array adds no filter.
        /// </summary>
        public IAsyncEnumerable<TrackGroupsModel> EventsTree(bool examsOnly, params Action<QueryFilter>[] queryFilterFuncs) => Http.With(examsOnly, nameof(examsOnly)).With(queryFilterFuncs).EnumerateAsync<TrackGroupsModel>(nameof(EventsTree));
        /// <summary>
        /// Nothing scopes this call except the filter actions, unlike Attendants, which fixes a
        /// schedule id and a date. Results come back as an IAsyncEnumerable, so callers consume
        /// them with await foreach rather than indexing a list.
        /// </summary>
        public IAsyncEnumerable<AssiduityModel> Query(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<AssiduityModel>(nameof(Query));
        /// <summary>
        /// The count, load, rate and tardiness calls below differ only in the name sent and the
        /// result type: int for counts, TimeSpan for loads, double for rates.
        /// </summary>
        public Task<int> StudentsTaught(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(StudentsTaught));
        public Task<int> TotalExamCorrected(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(TotalExamCorrected));
        public Task<int> TotalScored(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(TotalScored));
        public Task<int> TotalEventSupervised(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(TotalEventSupervised));
        /// <summary>
        /// SupervisedCount and TotalEventSupervised send different operation names, so the server
        /// treats them as separate counts even though both take the same filters and return int.
        /// </summary>
        public Task<int> SupervisedCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(SupervisedCount));
        public Task<System.TimeSpan> StaffScheduleLoad(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<System.TimeSpan>(nameof(StaffScheduleLoad));
        /// <summary>
        /// StaffWeekLyLoad and StaffScheduleLoad share the TimeSpan result type and the same filter
        /// chain. Only the operation name differs, so any difference between their values comes
        /// from the server.
        /// </summary>
        public Task<System.TimeSpan> StaffWeekLyLoad(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<System.TimeSpan>(nameof(StaffWeekLyLoad));
        public Task<int> StaffAbsentsCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(StaffAbsentsCount));
        public Task<double> StaffAttendanceRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(StaffAttendanceRate));
        public Task<int> StaffTardinessCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(StaffTardinessCount));
        public Task<double> StaffTardinessRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(StaffTardinessRate));
        public Task<System.TimeSpan> StudentScheduleLoad(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<System.TimeSpan>(nameof(StudentScheduleLoad));
        public Task<System.TimeSpan> StudentWeekLyLoad(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<System.TimeSpan>(nameof(StudentWeekLyLoad));
        /// <summary>
        /// The student counts here use the plural Absents, while StudentsDisciplineAbsentCount
        /// further down uses the singular. Because nameof sends each exact name, a method's
        /// spelling has to match its server operation letter for letter.
        /// </summary>
        public Task<int> StudentAbsentsCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(StudentAbsentsCount));
        public Task<double> StudentAttendanceRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(StudentAttendanceRate));
        public Task<int> StudentTardinessCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(StudentTardinessCount));
        public Task<double> StudentTardinessRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(StudentTardinessRate));
        /// <summary>
        /// The group set has no WeekLy load, unlike the staff and student sets. It offers schedule
        /// load, absents count, attendance rate, tardiness count and tardiness rate only.
        /// </summary>
        public Task<System.TimeSpan> GroupScheduleLoad(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<System.TimeSpan>(nameof(GroupScheduleLoad));
        public Task<int> GroupAbsentsCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(GroupAbsentsCount));
        public Task<double> GroupAttendanceRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(GroupAttendanceRate));
        public Task<int> GroupTardinessCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(GroupTardinessCount));
        public Task<double> GroupTardinessRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(GroupTardinessRate));
        public Task<System.TimeSpan> DisciplineScheduleLoad(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<System.TimeSpan>(nameof(DisciplineScheduleLoad));
        /// <summary>
        /// DisciplineAbsentsCount and DisciplineAbsentCount below differ by one letter and reach
        /// different operations. Only the latter has an account-scoped overload, so a per-account
        /// count goes through DisciplineAbsentCount.
        /// </summary>
        public Task<int> DisciplineAbsentsCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(DisciplineAbsentsCount));
        public Task<double> DisciplineAttendanceRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(DisciplineAttendanceRate));
        /// <summary>
        /// The parameterless form sends DisciplineTardinessCount, but its account-scoped overload
        /// at the end sends DisciplineTardinessCountDiscipline. The two overloads therefore call
        /// different operations despite sharing a C# name.
        /// </summary>
        public Task<int> DisciplineTardinessCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(DisciplineTardinessCount));
        public Task<double> DisciplineTardinessRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(DisciplineTardinessRate));
        /// <summary>
        /// The StaffDiscipline calls combine staff and discipline scope in one operation name. None
        /// of them takes an id, so which staff member or discipline is meant comes only from the
        /// filter actions.
        /// </summary>
        public Task<System.TimeSpan> StaffDisciplineScheduleLoad(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<System.TimeSpan>(nameof(StaffDisciplineScheduleLoad));
        public Task<int> StaffDisciplineTardinessCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(StaffDisciplineTardinessCount));
        public Task<double> StaffDisciplineTardinessRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(StaffDisciplineTardinessRate));
        public Task<double> StaffDisciplineAttendanceRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(StaffDisciplineAttendanceRate));
        public Task<int> StudentsDisciplineAbsentCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(StudentsDisciplineAbsentCount));
        public Task<double> DisciplineDisciplineAttendanceRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(DisciplineDisciplineAttendanceRate));
        public Task<int> StudentsDisciplineTardinessCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(StudentsDisciplineTardinessCount));
        public Task<int> DisciplineAbsentCount(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(DisciplineAbsentCount));
        public Task<double> StudentDisciplineTardinessRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<double>(nameof(StudentDisciplineTardinessRate));
        public Task<int> StudentDisciplineAttendanceRate(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>(nameof(StudentDisciplineAttendanceRate));

        /// <summary>
        /// Overloads the parameterless DisciplineAbsentCount and sends the same name, with the
        /// account id added through To.
        /// </summary>
        public Task<int> DisciplineAbsentCount(Id accountId, params Action<QueryFilter>[] queryFilterFuncs) => Http.To(accountId).With(queryFilterFuncs).GetAsync<int>(nameof(DisciplineAbsentCount));

        /// <summary>
        /// The server names the account's count DisciplineTardinessCountDiscipline, scoped by To(accountId).
        /// </summary>
        public Task<int> DisciplineTardinessCount(Id accountId, params Action<QueryFilter>[] queryFilterFuncs) => Http.To(accountId).With(queryFilterFuncs).GetAsync<int>("DisciplineTardinessCountDiscipline");
    }
}
