/*
 * Serves attendance records over a web API. It creates, reads, patches, deletes and excuses single
 * records, lists them, and computes counts, rates and teaching loads for staff, students, groups
 * and disciplines. Write paths pass a callback to the inherited Add/Update/Delete helpers; the
 * callback first loads the staff member named on the record who also belongs to the caller's
 * account, then checks rights in that staff member's organization. Read paths resolve an account
 * and organization, check read rights, and filter so that callers without those rights see only
 * their own records. Aggregate endpoints ask the injected SchedulesService for the schedules
 * matching a QueryFilter, then count absences and tardiness on each schedule or hand the schedules
 * to the service's rate methods.
 */
using galneTra.Academics.Models;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.Scheduling;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Evaluations.Assiduity;
using galneTra.Academics.ViewModels.Evaluations.Assiduity.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Security.Standard;
using Humanizer;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace galneTra.Academics.Studies.Evaluations;

/// <summary>
/// Relies on inherited members such as _repository, _account, _authz, Map and the
/// AddAsync/GetAsync/UpdateAsync/DeleteAsync helpers, each of which takes a callback that runs
/// against the entry before the change is kept.
/// </summary>
public class AssiduityController : ApiController<Assiduity, AssiduityModel, AssiduityCreateForm, AssiduityUpdateForm, AssiduityController>
{
    /// <summary>
    /// Source of schedules, expanded events and attendance or tardiness rates for every aggregate
    /// endpoint below.
    /// </summary>
    private readonly SchedulesService _schedules;

    /// <summary>
    /// Only stores the schedules service; the factory goes to the base controller.
    /// </summary>
    public AssiduityController(Factory factory, SchedulesService schedules) : base(factory)
    {
        _schedules = schedules;
    }

    /// <summary>
    /// Base AddAsync maps the form to an entry and runs this check before saving, so any exception
    /// thrown inside the callback stops the insert.
    /// </summary>
    public Task<IActionResult> Add(AssiduityCreateForm form, CancellationToken token)
    {
        return base.AddAsync(form, async entry =>
        {
            // The staff row must match both the record's StaffId and the caller's account, so a
            // caller can only record attendance as themself; FirstAsync throws when no row
            // matches.
            var staff = await _repository.Of<Staff>(true)
                .FirstAsync(e => e.Id == entry.StaffId && e.AccountId == _account.Id, token);
            await EnsureCanWrite(staff.OrganizationId);
            // The attendee must be a student (FirstAsync throws otherwise).
            await _repository.Of<Student>(true)
                .FirstAsync(e => e.AccountId == entry.AccountId, token);
            // Returning Ok tells the base helper to go on and persist the entry.
            return Ok;
        });
    }

    /// <summary>
    /// Loads the schedule with its discipline and the attendee's account with its biometric data so
    /// the mapped model carries them.
    /// </summary>
    public Task<AssiduityModel> Get(Id id, CancellationToken token) =>
        base.GetAsync<AssiduityModel>((long)id, e => e
            .Include(e => e.Schedule)
            .ThenInclude(e => e.Discipline)
            .Include(e => e.Account)
            .ThenInclude(e => e.Biometric));

    /// <summary>
    /// The patch is applied to the form first and the callback then sees the updated entry, so the
    /// checks and the description below use the patched values.
    /// </summary>
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<AssiduityUpdateForm> patchDocument, CancellationToken token)
    {
        return base.UpdateAsync(id, patchDocument, async (entry, _) =>
        {
            var staff = await _repository.Of<Staff>(true)
                .FirstAsync(e => e.Id == entry.StaffId && e.AccountId == _account.Id, token);
            await EnsureCanWrite(staff.OrganizationId);

            // An absent student cannot also be late; zeroing tardiness here keeps the description
            // below from reporting lateness for an absence.
            if (!entry.IsPresent)
                entry.Tardiness = TimeSpan.Zero;

            var account = await _repository.Of<Account>(true)
                .FirstAsync(entry.AccountId, token);
            // Example: tardiness 00:10 gives the localized "late by" text, absent gives the
            // "absent" text, and present with zero tardiness gives an empty string. The attendee's
            // name falls back to the staff account's name when it is null.
            entry.Description = entry.Tardiness > TimeSpan.Zero
                ? string.Format(R.Add__0__was_late_by__1_g_, account.FullName ?? staff.Account.FullName, entry.Tardiness)
                : !entry.IsPresent
                    ? string.Format(R.Add__0__was_absent, account.FullName ?? staff.Account.FullName)
                    : string.Empty;
            // OkAsync lets the base helper save the modified entry.
            return await OkAsync();
        });
    }

    public Task<IActionResult> Delete(Id id, CancellationToken token)
    {
        // Unlike Add and Update, deletion does not require write rights in every case.
        return base.DeleteAsync(id, async entry =>
        {
            var staff = await _repository.Of<Staff>(true)
                .FirstAsync(e => e.Id == entry.StaffId && e.AccountId == _account.Id, token);
            var canWrite = await CanWrite(staff.OrganizationId);
            // Deletion is refused only when the caller lacks write rights and the staff member is
            // also not among the schedule's supervisors; either condition alone is enough to allow
            // it.
            if (!canWrite && entry.Schedule.Supervisors.All(e => e.Id != staff.Id))
            {
                return this.ForbidBy(R.You_are_not_authorized_to_do_this_operation_);
            }
            return Ok;
        });
    }

    /// <summary>
    /// The absences of an enrollment's student within a term (in one discipline when disciplineId is not 0), with those
    /// excused and those not; an unknown enrollment or term gives an empty summary.
    /// </summary>
    [NonAction]
    public async Task<AssiduitySummary> TrySummarizeAsync(Id enrollmentId, Id disciplineId, Id termId, CancellationToken token)
    {
        // Converts the Id values to plain longs so the query expressions below compare primitive
        // values.
        long enrollment = enrollmentId, discipline = disciplineId, termKey = termId;
        // Projecting to long? makes a missing enrollment come back as null instead of 0.
        var accountId = await _repository.Of<Enrollment>(true).Where(e => e.Id == enrollment).Select(e => (long?)e.Student.AccountId).FirstOrDefaultAsync(token);
        var term = await _repository.Of<galneTra.Platform.Models.Organizations.Campaigns.Term>(true).FirstOrDefaultAsync(e => e.Id == termKey, token);
        // An unknown enrollment or term yields a summary that carries only the Id, so every count
        // stays at its default.
        if (accountId is null || term is null)
            return new AssiduitySummary { Id = enrollmentId };

        // Only absences are read, bounded inclusively by the term's start and end dates; a
        // discipline of 0 disables the discipline filter.
        var absences = await _repository.Of<Assiduity>(true)
            .Where(e => e.AccountId == accountId && !e.IsPresent && e.EventDate >= term.StartOn && e.EventDate <= term.EndsOn)
            .Where(e => discipline == 0 || e.Schedule!.DisciplineId == discipline)
            .Select(e => e.IsExcused)
            .ToListAsync(token);
        // Example: five absences, two of them excused, give Total 5, Justified 2 and Unjustified
        // 3.
        return new AssiduitySummary { Id = enrollmentId, Total = absences.Count, Justified = absences.Count(e => e), Unjustified = absences.Count(e => !e) };
    }

    /// <summary>
    /// Checks whether a record exists for this account, schedule and day. date.Date drops the time
    /// of day, so 14:30 on a given day matches a record stored at midnight of that day.
    /// </summary>
    public async Task<bool> Exist(Id id, Id scheduleId, DateTimeOffset date, CancellationToken token)
    {
        return await _repository.Of<Assiduity>(true)
            .AnyAsync(e => e.AccountId == id
                           && e.ScheduleId == scheduleId
                           && e.EventDate == date.Date, token);
    }

    /// <summary>
    /// Excusing is allowed for holders of write rights in the organization of the staff member who
    /// took the record, and also for any supervisor of the schedule tied to the caller's account.
    /// </summary>
    [HttpPut]
    public async Task<IActionResult> Excuse(Id ticketId, bool isExcused, CancellationToken token)
    {
        // FirstAsync throws when the record id is unknown, so a missing record never reaches the
        // rights check.
        var existing = await _repository.Of<Assiduity>(true)
            .Include(e => e.Schedule)
            .ThenInclude(e => e.Supervisors)
            .FirstAsync(ticketId, token);
        var editingStaff = await _repository.Of<Staff>(true)
            .FirstAsync(existing.StaffId, token);
        // Null passes no specific resource to the rights check, so it is decided at organization
        // level.
        var authorized = await _authz.CanWrite<Assiduity>(editingStaff.OrganizationId, null, token)
                         || existing.Schedule.Supervisors.Any(e => e.AccountId == _account.Id);
        if (!authorized) return Forbid;

        // The tracked entity is changed and the same change is then sent through the base
        // UpdateAsync as a Replace patch, so it follows the controller's normal update path.
        existing.IsExcused = isExcused;
        return await base.UpdateAsync(ticketId, new JsonPatchDocument<AssiduityUpdateForm>().Replace(e => e.IsExcused, isExcused));
    }

    public async IAsyncEnumerable<AssiduityModel> Query(
        [FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token = default)
    {
        // Turns lazy loading off before querying, so navigation data reaches the models only
        // through the explicit includes below.
        WithLazyLoading(false);
        // Resolves the account whose records are listed, from the filter's AccountId, StudentId or
        // StaffId in that order.
        var (accountId, organizationId) = await GetAccountAndOrganization(queryFilter, token);
        var currentAccountId = _account.Id;
        // Read rights in the organization let a caller list another account's records; without
        // them the filter below matches only the caller's own account.
        var canRead = await _authz.CanRead<Assiduity>(organizationId, null, token);

        // The organization filter keeps records whose discipline has a course in a school of that
        // organization. The date bounds are inclusive and ignored when null. Results are ordered
        // newest first, then by the schedule rule's start time, and paged with Skip and Take.
        var data = await Query(
            queryFilter,
            e =>
            e.AccountId == accountId &&
            (organizationId == null ||
             e.Schedule.Discipline.Courses.Any(c => c.Group.Track.School.OrganizationId ==
                                                    organizationId)) &&
            (accountId == currentAccountId || canRead) &&
            (queryFilter.StartOn == null || e.EventDate >= queryFilter.StartOn) &&
            (queryFilter.EndsOn == null || e.EventDate <= queryFilter.EndsOn),
            e => e
                .Include(v => v.Schedule).ThenInclude(v => v.RRule)
                .Include(v => v.Schedule).ThenInclude(v => v.Discipline)
                .OrderByDescending(v => v.EventDate)
                .ThenBy(v => v.Schedule.RRule.StartAt)
                .Skip(queryFilter.Skip)
                .Take(queryFilter.Take))
            .ToListAsync(token);

        // The page is fully loaded before the first item is yielded, so cancellation is only
        // checked between items.
        foreach (var entry in data)
        {
            if (token.IsCancellationRequested) break;
            yield return Map<AssiduityModel>(entry);
        }
    }

    public async IAsyncEnumerable<TrackGroupsModel> EventsTree(
        [FromQuery] bool examsOnly,
        [FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token = default)
    {
        // A schedule counts as supervised by the caller when one of its graders is the staff
        // member named in the filter and that staff member belongs to the caller's account.
        bool CheckStaff(Staff e) =>
            e.Id == queryFilter.StaffId && e.AccountId == _account.Id;

        // FirstAsync throws when the filter's StaffId is unknown, so the tree is never built
        // without a staff context.
        var staff = await _repository.Of<Staff>(true)
            .FirstAsync(queryFilter.StaffId, token);

        // Rights on marks in the staff member's organization reveal every event; without them only
        // the schedules the caller grades are shown.
        var canRead = await _authz.CanRead<Mark>(staff.OrganizationId, null, token);
        // Each discipline's schedules are trimmed to graded activities when examsOnly is set, and
        // to attendance-taking activities otherwise. They are also trimmed to rules that overlap
        // the filter window: the rule lies inside it, straddles its start, or straddles its end.
        // Example: window 1–31 March and a rule running 15 February–10 March matches the second
        // case.
        var tracks = (await _repository.Of<Track>(true)
             .Include(e => e.Groups).ThenInclude(e => e.Courses)
             .ThenInclude(e => e.Discipline).ThenInclude(e => e.Schedules.Where(v =>
                 (examsOnly ? v.Activity.IsGraded : v.Activity.IsAttendanceTaken) &&
                 ((queryFilter.StartOn <= v.RRule.StartOn && v.RRule.EndsOn <= queryFilter.EndsOn) ||
                  (v.RRule.StartOn < queryFilter.StartOn && queryFilter.StartOn < v.RRule.EndsOn) ||
                  (v.RRule.StartOn < queryFilter.EndsOn && queryFilter.EndsOn < v.RRule.EndsOn))))
             .Include(e => e.EducationSystem)
             .ToListAsync(token))
            .OrderBy(e => (int?)e.EducationSystem.Level).ThenBy(e => e.Name)
            .ToList();

        foreach (var track in tracks)
        {
            var trackModel =
                new TrackGroupsModel
                {
                    Name = track.Name,
                    EducationSystem = Map<ViewModels.Branches.EducationSystems.EducationSystemModel>(track.EducationSystem),
                };

            foreach (var group in track.Groups)
            {
                // LevelName renders the numeric level as a feminine ordinal in the resources'
                // culture. A group without a section gets the generic section label.
                var groupModel =
                    new GroupModel
                    {
                        Id = group.Id,
                        Name = group.Name,
                        LevelName = group.Level.Ordinalize(GrammaticalGender.Feminine, R.Culture),
                        Section = group.Section != null
                            ? string.Format(R.Section__0_, group.Section.Name)
                            : Lang.Section,
                    };

                // Exam events are filtered for the caller's account, while ordinary events come
                // from the group and the filter.
                var events = examsOnly
                    ? _schedules.ExamsEvents(group, queryFilter, _account.Id)
                    : _schedules.Events(group, queryFilter, token);
                // DistinctBy keeps the first event for each key of date, activity, discipline,
                // start and end. Sorting first makes that order newest date first and then
                // earliest start.
                events = events.OrderByDescending(e => e.EventDate).ThenBy(e => e.StartAt);
                events = events.DistinctBy(e => (e.EventDate, e.Activity, e.Discipline, e.StartAt, e.EndsAt));
                await foreach (var scheduleEvent in events.WithCancellation(token))
                {
                    // Each event's schedule is reloaded so its graders can be checked against the
                    // caller.
                    var entity = await _repository.Of<Schedule>(true)
                        .FirstOrDefaultAsync(scheduleEvent.Id, token);
                    var supervised = canRead ||
                                     entity.Graders.Any(CheckStaff);
                    if (supervised)
                        groupModel.Schedules.Add(scheduleEvent);
                }

                // Groups without any visible event are dropped, and a track left with no groups is
                // skipped entirely.
                if (groupModel.Schedules.Count > 0) trackModel.Groups.Add(groupModel);
            }

            if (trackModel.Groups.Count == 0) continue;
            // Groups are reordered by level and then name before the track is yielded.
            trackModel.Groups = trackModel.Groups
                .OrderBy(e => e.Level).ThenBy(e => e.Name).ToObservableCollection();
            yield return trackModel;
        }
    }

    public async IAsyncEnumerable<AssiduityModel> Attendants(
        Id scheduleId, DateTimeOffset? scheduleDate,
        [EnumeratorCancellation] CancellationToken token = default)
    {
        var accountId = _account.Id;
        WithLazyLoading(false);
        // The organization is taken from the schedule itself, and read rights are checked there.
        var organizationId = await GetOrganizationId<Schedule>(scheduleId);
        // Without read rights the query below returns only the caller's own record for this
        // schedule.
        var canRead = await _authz.CanRead<Assiduity>(organizationId, null, token);

        // Tracked, since the includes run into the courses' auto-included discipline (a cycle).
        var entries = await _repository.Of<Assiduity>(true)
            .AsTracking()
            .Include(e => e.Schedule)
            .ThenInclude(e => e.Discipline)
            .ThenInclude(e => e.Courses)
            .ThenInclude(e => e.Group)
            .ThenInclude(e => e.Track)
            .ThenInclude(e => e.School)
            .Include(e => e.Account)
            .ThenInclude(e => e.Biometric)
            .Where(e => e.ScheduleId == scheduleId
                        && (e.EventDate == scheduleDate || scheduleDate == null)
                        && (organizationId == null ||
                            e.Schedule.Discipline.Courses.Any(c => c.Group.Track.School.OrganizationId == organizationId))
                        && (canRead || e.AccountId == accountId))
            .ToListAsync(token);

        // The whole list is loaded before yielding, so the tracked entities are all materialized
        // when mapping starts.
        foreach (var entry in entries)
        {
            yield return Map<AssiduityModel>(entry);
        }
    }

    /// <summary>
    /// Counts the distinct accounts that have at least one record on any of the schedules matching
    /// the filter.
    /// </summary>
    public async Task<int> StudentsTaught([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var scheduleIds = _schedules.Schedules(queryFilter)
            .Select(s => s.Id)
            .ToList();
        // With no matching schedules the count is 0 and the database is not queried.
        if (scheduleIds.Count == 0)
            return 0;

        return await _repository.Of<Assiduity>(true)
            .Where(a => scheduleIds.Contains(a.ScheduleId))
            .Select(a => a.AccountId)
            .Distinct()
            .CountAsync(token);
    }

    public async Task<int> TotalExamCorrected([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var group = await _repository.Of<Group>(true).WithLazyLoading(true)
            .FirstOrDefaultAsync(queryFilter.GroupId, token);
        return group == null
            ? 0
            : _schedules.Schedules(queryFilter)
                .Sum(e => e.Assiduities.Count(a => a.IsPresent == false));
    }

    public async Task<int> TotalScored([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var group = await _repository.Of<Group>(true).WithLazyLoading(true)
            .FirstOrDefaultAsync(queryFilter.GroupId, token);
        return group == null
            ? 0
            : _schedules.Schedules(queryFilter)
                .Sum(e => e.Assiduities.Count(a => a.Tardiness > TimeSpan.Zero && a.IsExcused == false));
    }

    public async Task<int> TotalEventSupervised([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var group = await _repository.Of<Group>(true).WithLazyLoading(true)
            .FirstOrDefaultAsync(queryFilter.GroupId, token);
        return group == null
            ? 0
            : _schedules.Schedules(queryFilter)
                .Sum(e => e.Assiduities.Count(a => a.Tardiness > TimeSpan.Zero && a.IsExcused == false));
    }

    /// <summary>
    /// Counts the records of the filter's account on schedules that the filter's staff member
    /// supervises; null date bounds leave that side of the range open.
    /// </summary>
    public async Task<int> SupervisedCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        return await _repository.Of<Assiduity>(true)
            .Where(e => e.AccountId == queryFilter.AccountId
                        && e.Schedule.Supervisors.Any(v => v.Id == queryFilter.StaffId)
                        && (queryFilter.StartOn == null || e.EventDate >= queryFilter.StartOn)
                        && (queryFilter.EndsOn == null || e.EventDate <= queryFilter.EndsOn)).CountAsync(token);
    }

    /// <summary>
    /// Delegates to the service's duration sum over the matching schedules within the filter
    /// window.
    /// </summary>
    public async Task<TimeSpan> StaffScheduleLoad([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        return await _schedules.Schedules(queryFilter).TimeSpan(queryFilter, token);
    }

    public async Task<TimeSpan> StaffWeekLyLoad([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        // Whole weeks come from integer division of the day span. Example: 20 days give 2 weeks,
        // so 600 minutes of load become 300 minutes per week. A missing date falls back to
        // DateTimeOffset's default, and checked makes the int cast throw if the day count
        // overflows.
        var totalWeeks = checked(
            (int)(queryFilter.EndsOn.GetValueOrDefault() - queryFilter.StartOn.GetValueOrDefault()).TotalDays
        ) / 7;
        // Spans shorter than one week, including an empty span, return the total load undivided.
        if (totalWeeks < 1) return await StaffScheduleLoad(queryFilter, token);

        return TimeSpan.FromMinutes(
            (await StaffScheduleLoad(queryFilter, token)).TotalMinutes / totalWeeks);
    }

    /// <summary>
    /// Sums, over every matching schedule, the absences that the schedule's Absents method reports
    /// for the filter.
    /// </summary>
    public async Task<int> StaffAbsentsCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        return _schedules.Schedules(queryFilter)
            .AsEnumerable().Sum(e => e.Absents(queryFilter).Count());
    }

    public async Task<double> StaffAttendanceRate([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var schedules = _schedules.Schedules(queryFilter).ToList();

        // No schedules means a rate of 0 instead of asking the service to divide over nothing.
        if (schedules.Count == 0) return 0;
        return await _schedules.AttendanceRate(schedules, queryFilter, token);
    }

    public async Task<int> StaffTardinessCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        return _schedules.Schedules(queryFilter)
            .AsEnumerable().Sum(e => e.Tardiness(queryFilter).Count());
    }

    public async Task<double> StaffTardinessRate([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var schedules = _schedules.Schedules(queryFilter).ToList();

        if (schedules.Count == 0) return 0;

        return await _schedules.TardinessRate(schedules, queryFilter, token);
    }

    /// <summary>
    /// Totals the durations of the matching schedules in memory for the filter window.
    /// </summary>
    public async Task<TimeSpan> StudentScheduleLoad([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var data = _schedules.Schedules(queryFilter);
        return data.AsEnumerable().TimeSpan(queryFilter);
    }

    public async Task<TimeSpan> StudentWeekLyLoad([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        // Same week division as StaffWeekLyLoad, applied to the student load.
        var totalWeeks = checked(
            (int)(queryFilter.EndsOn.GetValueOrDefault() - queryFilter.StartOn.GetValueOrDefault()).TotalDays
        ) / 7;
        if (totalWeeks < 1) return await StudentScheduleLoad(queryFilter, token);

        return TimeSpan.FromMinutes(
            (await StudentScheduleLoad(queryFilter, token)).TotalMinutes / totalWeeks);
    }

    public async Task<int> StudentAbsentsCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        // The filter's AccountId is overwritten with the student's account before the schedules
        // are fetched, so the counts are for that student. FirstAsync throws when StudentId is
        // unknown.
        queryFilter.AccountId = (await _repository.Of<Student>(true).FirstAsync(queryFilter.StudentId, token))!.AccountId;
        return _schedules.Schedules(queryFilter)
            .AsEnumerable().Sum(s => s.Absents(queryFilter).Count());
    }

    public async Task<double> StudentAttendanceRate([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        // Same account substitution as above, then the service computes the student's attendance
        // rate.
        queryFilter.AccountId = (await _repository.Of<Student>(true).FirstAsync(queryFilter.StudentId, token))!.AccountId;
        return await _schedules.StudentDisciplineAttendanceRate(queryFilter, token);
    }

    public async Task<int> StudentTardinessCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        // Same account substitution as above; tardiness is then counted per schedule.
        queryFilter.AccountId = (await _repository.Of<Student>(true).FirstAsync(queryFilter.StudentId, token))!.AccountId;
        return _schedules.Schedules(queryFilter)
            .AsEnumerable().Sum(s => s.Tardiness(queryFilter).Count());
    }

    public async Task<double> StudentTardinessRate([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        queryFilter.AccountId = (await _repository.Of<Student>(true).FirstAsync(queryFilter.StudentId, token))!.AccountId;
        return await _schedules.StudentDisciplineTardinessRate(queryFilter, token);
    }

    public async Task<AssiduitySummary> Summary(
        [FromQueryCase("StudentId")] Id? studentId,
        [FromQueryCase("StartOn")] DateTimeOffset? startOn,
        [FromQueryCase("EndsOn")] DateTimeOffset? endsOn,
        CancellationToken token)
    {
        // The student's account drives both the schedule lookup and every count below.
        WithLazyLoading(true);
        // An account belongs to no single organization, so the schedules are not narrowed by one.
        var (accountId, organizationId) = ((await _repository.Of<Student>(true)
           .FirstAsync(studentId, token))!.AccountId, (long?)null);
        // The schedules are fetched once and reused for both rates and both counts.
        var schedules = await _schedules.Schedules(
            new QueryFilter
            {
                StudentId = studentId,
                AccountId = accountId,
                StartOn = startOn,
                EndsOn = endsOn,
                OrganizationId = organizationId,
            }
        ).ToListAsync(token);

        // Fresh filters carrying only account and dates are passed on, so the student and
        // organization fields used for the lookup do not narrow the rates or counts. Only
        // unexcused absences and unexcused tardiness are counted.
        return new AssiduitySummary(
            await _schedules.AttendanceRate(schedules, new QueryFilter { AccountId = accountId, StartOn = startOn, EndsOn = endsOn }, token),
            await _schedules.TardinessRate(schedules, new QueryFilter { AccountId = accountId, StartOn = startOn, EndsOn = endsOn }, token),
            schedules.SelectMany(e => e.Absents(new QueryFilter { AccountId = accountId, StartOn = startOn, EndsOn = endsOn })).Count(e => !e.IsExcused),
            schedules.SelectMany(e => e.Tardiness(new QueryFilter { AccountId = accountId, StartOn = startOn, EndsOn = endsOn })).Count(e => !e.IsExcused)
        );
    }

    /// <summary>
    /// Totals the durations of the group's matching schedules in memory for the filter window.
    /// </summary>
    public async Task<TimeSpan> GroupScheduleLoad([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var data = _schedules.Schedules(queryFilter);
        return data.AsEnumerable().TimeSpan(queryFilter);
    }

    /// <summary>
    /// Sums the absences reported by each matching schedule for the filter.
    /// </summary>
    public async Task<int> GroupAbsentsCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var group = await _repository.Of<Group>(true).WithLazyLoading(true)
            .FirstOrDefaultAsync(queryFilter.GroupId, token);
        return _schedules.Schedules(queryFilter)
            .AsEnumerable().Sum(e => e.Absents(queryFilter).Count());
    }

    public async Task<double> GroupAttendanceRate([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var group = await _repository.Of<Group>(true).WithLazyLoading(true)
            .FirstOrDefaultAsync(queryFilter.GroupId, token);

        // An unknown group, or one with no matching schedules, gives a rate of 0.
        if (group == null) return 0;

        var schedules = _schedules.Schedules(queryFilter).ToList();

        if (schedules.Count == 0) return 0;
        return await _schedules.AttendanceRate(schedules, queryFilter, token);
    }

    public async Task<int> GroupTardinessCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var group = await _repository.Of<Group>(true).WithLazyLoading(true)
            .FirstOrDefaultAsync(queryFilter.GroupId, token);
        return _schedules.Schedules(queryFilter)
            .AsEnumerable().Sum(e => e.Tardiness(queryFilter).Count());
    }

    /// <summary>
    /// An unknown group, or one with no matching schedules, gives a tardiness rate of 0.
    /// </summary>
    public async Task<double> GroupTardinessRate([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var group = await _repository.Of<Group>(true).WithLazyLoading(true)
            .FirstOrDefaultAsync(queryFilter.GroupId, token);

        if (group == null) return 0;
        var schedules = _schedules.Schedules(queryFilter).ToList();

        if (schedules.Count == 0) return 0;
        return await _schedules.TardinessRate(schedules, queryFilter, token);
    }

    /// <summary>
    /// Discipline schedules are fetched through the service's discipline lookup rather than the
    /// general one.
    /// </summary>
    public async Task<TimeSpan> DisciplineScheduleLoad([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var schedules = await _schedules.DisciplineSchedules(queryFilter).ToListAsync(token);
        return schedules.TimeSpan(queryFilter);
    }

    public async Task<int> DisciplineAbsentsCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        return _schedules.DisciplineSchedules(queryFilter)
            .AsEnumerable().Sum(e => e.Absents(queryFilter).Count());
    }

    public async Task<int> DisciplineTardinessCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        return _schedules.DisciplineSchedules(queryFilter)
            .AsEnumerable().Sum(e => e.Tardiness(queryFilter).Count());
    }

    /// <summary>
    /// An empty list of discipline schedules gives a rate of 0.
    /// </summary>
    public async Task<double> DisciplineTardinessRate([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var schedules = await _schedules.DisciplineSchedules(queryFilter).ToListAsync(token);
        if (schedules.Count == 0) return 0;
        return await _schedules.TardinessRate(schedules, queryFilter, token);
    }

    /// <summary>
    /// Uses the service's expanded events rather than schedules, so the load sums individual
    /// occurrences in the window.
    /// </summary>
    public async Task<TimeSpan> StaffDisciplineScheduleLoad(
        [FromQuery] QueryFilter queryFilter,
        CancellationToken token)
    {
        var schedules = await _schedules.Events(queryFilter, token).ToListAsync(token);
        return schedules.TimeSpan(queryFilter);
    }

    /// <summary>
    /// Wraps the staff discipline load in the controller's OkAt result.
    /// </summary>
    public async Task<IActionResult> StaffDisciplineLoad([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var data = await StaffDisciplineScheduleLoad(queryFilter, token);
        return OkAt(data);
    }

    /// <summary>
    /// An empty list of schedules gives a tardiness rate of 0.
    /// </summary>
    public async Task<double> StaffDisciplineTardinessRate([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        var schedules = await _schedules.Schedules(queryFilter).ToListAsync(token);
        if (schedules.Count == 0) return 0;
        return await _schedules.TardinessRate(schedules, queryFilter, token);
    }

    public async Task<int> DisciplineAbsentCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        return _schedules.Schedules(queryFilter)
            .AsEnumerable().Sum(e => e.Absents(queryFilter).Count());
    }

    /// <summary>
    /// The service computes the rate straight from the filter, with no schedule list built here.
    /// </summary>
    public async Task<double> DisciplineAttendanceRate([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        return await _schedules.DisciplineAttendanceRate(queryFilter, token);
    }

    public int StaffStudentsAbsentCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);
        return _schedules.Schedules(queryFilter)
            .AsEnumerable().Sum(e => e.Absents(queryFilter).Count());
    }

    public async Task<double> StaffDisciplineAttendanceRate([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        return await _schedules.DisciplineAttendanceRate(queryFilter, token);
    }

    /// <summary>
    /// Loads the schedules first and then counts tardiness per schedule in memory.
    /// </summary>
    public async Task<int> StaffDisciplineTardinessCount([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var schedules = await _schedules.Schedules(queryFilter).ToListAsync(token);
        return schedules.Sum(e => e.Tardiness(queryFilter).Count());
    }

    /// <summary>
    /// Rate is late records over all records in the filter's discipline. Example: 8 records with 2
    /// late give 0.25.
    /// </summary>
    public async Task<double> StudentDisciplineTardinessRate(
        [FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var totalCount = _schedules.Schedules(queryFilter).AsEnumerable()
            .Sum(s => s.Assiduities.Count(v => v.Schedule!.DisciplineId == queryFilter.DisciplineId));
        // With no records the result is NaN, not 0.
        if (totalCount == 0)
            return double.NaN;
        var total = _schedules.Schedules(queryFilter).AsEnumerable()
            .Sum(s => s.Assiduities.Count(v => v.Schedule!.DisciplineId == queryFilter.DisciplineId && v.Tardiness > TimeSpan.Zero));

        return total / (double)totalCount;
    }

    public async Task<int> StudentDisciplineAttendanceRate(
        [FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        // Substitutes the student's account into the filter, then hands the rate computation to
        // the service.
        queryFilter.AccountId = (await _repository.Of<Student>(true).FirstAsync(queryFilter.StudentId, token))!.AccountId;
        return (int)await _schedules.StudentDisciplineAttendanceRate(queryFilter, token);
    }

    /// <summary>
    /// The schedule query applies each filter field only when it is set, so a null field disables
    /// that condition.
    /// </summary>
    [HttpGet("discipline_absent_count/{accountId}")]
    public async Task<int> DisciplineAbsentCount(Id accountId, [FromQuery] QueryFilter queryFilter,
        CancellationToken token)
    {
        var account = await _repository.Of<Account>(true)
            .WithLazyLoading(true)
            .FirstAsync(accountId, token);
        var schedules = await _repository.Of<Schedule>(true).WithLazyLoading(true)
            .Where(e => e.Discipline != null)
            .Where(e => queryFilter.OrganizationId == null || e.Discipline.Courses.Any(v => v.Group.Track.School.OrganizationId == queryFilter.OrganizationId))
            .Where(e => queryFilter.DisciplineId == null || e.DisciplineId == queryFilter.DisciplineId)
            .Where(e => queryFilter.GroupId == null || e.Discipline.Courses.Any(c => c.GroupId == queryFilter.GroupId))
            .Where(e => queryFilter.TrackId == null || e.Discipline.Courses.Any(c => c.Group.Track.Id == queryFilter.TrackId))
            .Where(e => queryFilter.StaffId == null || e.TeacherId == queryFilter.StaffId)
            .ToListAsync(token);

        // Each occurrence of each schedule's rule in the window counts once when the account has
        // at least one matching record that is absent, not late and not excused. A record without
        // an EventDate matches every occurrence. Example: three occurrences with qualifying
        // absences on two give 2.
        return schedules
            .SelectMany(e => e.RRule.Occurrences(queryFilter).Select(date => (Date: date, StudySchedule: e.RRule, Attendants: e.Assiduities)))
            .Count(e => {
                var date = e.Date;
                var studySchedule = e.StudySchedule;
                return e.Attendants
                    .Where(v => v.AccountId == accountId)
                    .Where(v => v.EventDate == null || v.EventDate == date)
                    .Where(v => v.Tardiness == TimeSpan.Zero)
                    .Where(v => v.IsExcused == false)
                    .Any(v => v.IsPresent == false);
            });
    }

    /// <summary>
    /// Mirrors DisciplineAbsentCount, but counts occurrences where the account was present yet late
    /// without an excuse.
    /// </summary>
    public async Task<int> DisciplineTardinessCountDiscipline(Id accountId, [FromQuery] QueryFilter queryFilter,
        CancellationToken token)
    {
        var account = await _repository.Of<Account>(true)
            .WithLazyLoading(true)
            .FirstAsync(accountId, token);
        var schedules = await _repository.Of<Schedule>(true).WithLazyLoading(true)
            .Where(e => e.Discipline != null)
            .Where(e => queryFilter.OrganizationId == null || e.Discipline.Courses.Any(v => v.Group.Track.School.OrganizationId == queryFilter.OrganizationId))
            .Where(e => queryFilter.DisciplineId == null || e.DisciplineId == queryFilter.DisciplineId)
            .Where(e => queryFilter.GroupId == null || e.Discipline.Courses.Any(c => c.GroupId == queryFilter.GroupId))
            .Where(e => queryFilter.TrackId == null || e.Discipline.Courses.Any(c => c.Group.Track.Id == queryFilter.TrackId))
            .Where(e => queryFilter.StaffId == null || e.TeacherId == queryFilter.StaffId)
            .ToListAsync(token);
        // As above, several matching records on one occurrence still count it only once, because
        // the test uses Any.
        return schedules
            .SelectMany(e => e.RRule.Occurrences(queryFilter).Select(date => (Date: date, StudySchedule: e.RRule, Attendants: e.Assiduities)))
            .Count(e => {
                var date = e.Date;
                var studySchedule = e.StudySchedule;
                return e.Attendants
                    .Where(v => v.AccountId == accountId)
                    .Where(v => v.EventDate == null || v.EventDate == date)
                    .Where(v => v.Tardiness > TimeSpan.Zero)
                    .Where(v => v.IsExcused == false)
                    .Any(v => v.IsPresent == true);
            });
    }

    /// <summary>
    /// Loads the matching schedules as a list.
    /// </summary>
    private async Task<List<Schedule>> StudentSchedules(QueryFilter queryFilter, CancellationToken token)
    {
        WithLazyLoading(true);

        return await _schedules.Schedules(queryFilter).ToListAsync(token);
    }

    /// <summary>
    /// Resolves the account for listing by priority: the filter's AccountId when non-zero, then the
    /// student's account, then the staff member's account. The organization is passed through
    /// unchanged.
    /// </summary>
    private async Task<(long accountId, long? organizationId)> GetAccountAndOrganization(QueryFilter queryFilter,
        CancellationToken token)
    {
        // A null AccountId becomes 0, which the next check treats as "not given".
        var (accountId, organizationId) = ((long?)queryFilter.AccountId ?? 0, (long?)queryFilter.OrganizationId);
        if (accountId != 0) return (accountId, organizationId);
        if (queryFilter.StudentId != null)
            return ((await _repository.Of<Student>(true).FirstAsync(queryFilter.StudentId, token))!.AccountId, organizationId);

        // Reached only when neither AccountId nor StudentId is set; FirstAsync throws if StaffId
        // is also unknown.
        var id = (await _repository.Of<Staff>(true)
            .FirstAsync(queryFilter.StaffId, token))!.AccountId;
        return (id, organizationId);
    }
}
