/*
 * Turns recurring schedules into concrete dated occurrences, then into ScheduleEvent objects for
 * student and staff timetables, and narrows each event's permission flags against the
 * authorization service. Flow: Schedules picks the schedules that apply within a filter window,
 * Occurrences expands each one into dates that fall on its ByDay weekdays, Event builds the
 * display object with provisional flags, and ResolvePermissions then clears the flags the caller
 * may not use. The same window-and-occurrence logic also drives the workload, absence, lateness
 * and mark-average calculations. ResolvePermissions must run after Event, because it only ever
 * turns flags off.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Admissions.Enums;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Groups.Enums;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Security.Authorization;
using Humanizer;
using Attendance = galneTra.Platform.Models.Examinations.Assiduity;

namespace galneTra.Academics.Standard;

public static class Extensions
{
	/// <summary>
	/// Picks the window from the filter first, falling back to the rule's own dates, then clamps it
	/// to the rule's StartOn/EndsOn. Example: a filter from Monday 1st to Sunday 7th with ByDay
	/// {Monday, Wednesday} yields the 1st and the 3rd. A null schedule yields an empty list.
	/// </summary>
	public static IEnumerable<DateTimeOffset> Occurrences(this Schedule? schedule, SearchFilter? queryFilter = null)
	{
		if (schedule == null) return new List<DateTimeOffset>();

		var occurrences = new ConcurrentBag<DateTimeOffset>();
		var startOn = queryFilter?.StartOn ?? schedule.RRule.StartOn ?? DateTimeOffset.MinValue;
		var endsOn = queryFilter?.EndsOn ?? schedule.RRule.EndsOn ?? DateTimeOffset.MinValue;

		// With no start date from either the filter or the rule, the window starts at the current
		// instant; with no end date it covers that one day.
		if (startOn == DateTimeOffset.MinValue)
		{
			startOn = DateTimeOffset.UtcNow;
		}

		if (endsOn == DateTimeOffset.MinValue)
		{
			endsOn = startOn;
		}

		// A null RRule.StartOn makes this lifted comparison false, so there is no clamp; the same
		// holds for EndsOn below.
		if (schedule.RRule.StartOn > startOn)
		{
			startOn = schedule.RRule.StartOn.GetValueOrDefault();
		}

		if (schedule.RRule.EndsOn < endsOn)
		{
			endsOn = schedule.RRule.EndsOn.GetValueOrDefault();
		}

		// Days are walked as local DateTime values and turned back into DateTimeOffset as they are
		// added to the bag, so each occurrence carries the local offset.
		startOn.LocalDateTime
			.EachDay(endsOn.LocalDateTime)
			.Where(d => schedule.RRule.ByDay.Contains(d.DayOfWeek))
			.ForEach(date => occurrences.Add(date));

		// Sorting restores chronological order, which the concurrent bag does not keep.
		return occurrences.Order();
	}

	/// <summary>
	/// Applies the same window rules to a schedule form that has not been saved yet. The dates are
	/// added in parallel and the bag is returned unsorted, so their order is not guaranteed.
	/// </summary>
	public static IEnumerable<DateTimeOffset> Occurrences(this CreateScheduleForm? schedule, QueryFilter? queryFilter = null)
	{
		if (schedule == null) return new List<DateTimeOffset>();

		var occurrences = new ConcurrentBag<DateTimeOffset>();
		var startOn = queryFilter?.StartOn ?? schedule.RRule.StartOn ?? DateTimeOffset.MinValue;
		var endsOn = queryFilter?.EndsOn ?? schedule.RRule.EndsOn ?? DateTimeOffset.MinValue;

		if (startOn == DateTimeOffset.MinValue)
		{
			startOn = DateTimeOffset.UtcNow;
		}

		if (endsOn == DateTimeOffset.MinValue)
		{
			endsOn = startOn;
		}

		if (schedule.RRule.StartOn > startOn)
		{
			startOn = schedule.RRule.StartOn.Value;
		}

		if (schedule.RRule.EndsOn < endsOn)
		{
			endsOn = schedule.RRule.EndsOn.Value;
		}

		// Unlike the Schedule overload, this one walks the DateTimeOffset values directly rather
		// than their local DateTime.
		startOn.EachDay(endsOn)
			.AsParallel()
			.Where(d => schedule.RRule.ByDay.Contains(d.DayOfWeek))
			.ForAll(date => occurrences.Add(date));

		return occurrences;
	}

	/// <summary>
	/// Total time equals slot length times the number of occurrences in the window. Example: a
	/// 90-minute slot that occurs 4 times gives 360 minutes, or 6 hours. A rule without
	/// StartAt/EndsAt adds zero.
	/// </summary>
	public static TimeSpan TimeLoad(this IEnumerable<Schedule> schedules, QueryFilter queryFilter)
	{
		return schedules.Select(e =>
		{
			var minutes = e.RRule.EndsAt - e.RRule.StartAt;
			return TimeSpan.FromMinutes(minutes.GetValueOrDefault().TotalMinutes *
										e.Occurrences(queryFilter).Count());
		}).Sum();
	}

	/// <summary>
	/// Counts only ungraded activities, so exams are not counted as teaching time.
	/// </summary>
	public static TimeSpan HoursTaught(this Staff staff, long disciplineId, QueryFilter queryFilter,
		bool removeAbsentTimes = false)
	{
		var hourTaught = staff.Schedules.Where(e => e.DisciplineId == disciplineId && !e.Activity.IsGraded)
			.TimeLoad(queryFilter);

		// When asked, subtracts one full slot length for each unexcused absence the staff account
		// has in this discipline within the window. Example: 6 hours taught minus two 90-minute
		// absences gives 3 hours.
		return removeAbsentTimes
			? hourTaught - staff.Account.Absents(queryFilter).Where(t => t.Schedule.DisciplineId == disciplineId)
				.Select(t => t.Schedule.RRule.EndsAt - t.Schedule.RRule.StartAt).Sum()
			: hourTaught;
	}

	public static IEnumerable<DayOfWeek> DayOfWeeks(this Schedule schedule) => schedule.RRule.ByDay;

	public static IEnumerable<DayOfWeek> DayOfWeeks(this CreateScheduleForm form) => form.RRule.ByDay;

	/// <summary>
	/// Returns the coefficient-weighted mean of graded marks and the grading scale. Example: 12
	/// with coefficient 2 and 18 with coefficient 1 gives (24 + 18) / 3 = 14. The scale comes from
	/// the first mark's education system and defaults to 20. With no marks, the points are 0.
	/// </summary>
	public static KeyValue<double, double> MarksAverage(this Student student, QueryFilter queryFilter)
	{
		var marks = student.AllMarks(queryFilter).ToList();

		var scale = marks
			.FirstOrDefault()?.Schedule?.Discipline?.Courses.FirstOrDefault()?.Group?.Track?.EducationSystem.GradingSystem
			.Max;

		var points = marks.Count > 0
			? marks.Sum(e => e.Score * e.Coefficient) / marks.Sum(e => e.Coefficient)
			: 0;

		return new KeyValue<double, double>(points, scale ?? 20);
	}

	public static KeyValue<double, double> MarksGpa(this Student student, QueryFilter queryFilter)
	{
		var marks = student.AllMarks(queryFilter).ToList();

		var scale = marks
			.FirstOrDefault()?.Schedule?.Discipline?.Courses.FirstOrDefault()?.Group?.Track?.EducationSystem.GradingSystem
			.Max;

		var points = marks.Count > 0
			? marks.Sum(e => e.Score * e.Coefficient) / marks.Sum(e => e.Coefficient)
			: 0;


		return new KeyValue<double, double>(points, scale ?? 20);
	}

	/// <summary>
	/// A mark counts only when the whole rule period of its schedule lies inside the filter window.
	/// </summary>
	public static IEnumerable<Platform.Models.Examinations.Mark> AllMarks(this Student student, QueryFilter queryFilter) =>
		student.Marks.Where(e => e.Schedule.Activity.IsGraded &&
								 e.Schedule.RRule.StartOn >= queryFilter.StartOn &&
								 e.Schedule.RRule.EndsOn <= queryFilter.EndsOn);

	/// <summary>
	/// Keeps only enrollments with status Enrolled whose campaign has not ended before the given
	/// day. This stays an IQueryable, so a query provider can translate it.
	/// </summary>
	public static IQueryable<Enrollment> Enrolled(this IQueryable<Group> groups,
		DateTimeOffset today) =>
		groups.SelectMany(e => e.Enrollments.Where(v => v.Status == EnrollmentStatus.Enrolled &&
														v.Campaign.EndsOn >= today));

	public static IEnumerable<Enrollment> Enrolled(this Group group,
		DateTimeOffset today) =>
		group.Enrollments.Where(e => e.Status == EnrollmentStatus.Enrolled &&
									 e.Campaign.EndsOn >= today);

	public static IEnumerable<Discipline> Disciplines(this Group group) => group.Courses.Select(e => e.Discipline);

	/// <summary>
	/// Unlike the group overloads, this accepts any status other than None, not only Enrolled.
	/// </summary>
	public static IQueryable<Enrollment> Enrolled(this IQueryable<Track> tracks,
		DateTimeOffset today) =>
		tracks.SelectMany(t =>
			t.Groups.SelectMany(group =>
				group.Enrollments.Where(e => e.Status != EnrollmentStatus.None &&
											 e.Campaign.EndsOn >= today)));

	/// <summary>
	/// An absence is a record in the inclusive window that is neither present nor excused.
	/// </summary>
	public static IEnumerable<Attendance> Absents(this Schedule schedule, QueryFilter queryFilter) =>
		schedule.Assiduities.Where(t =>
			t.EventDate >= queryFilter.StartOn && t.EventDate <= queryFilter.EndsOn && t is { IsPresent: false, IsExcused: false });

	public static IEnumerable<Attendance> Absents(this Platform.Models.Security.Identity.Account account, QueryFilter queryFilter) =>
		account.Assiduities.Where(t =>
			t.EventDate >= queryFilter.StartOn && t.EventDate <= queryFilter.EndsOn && t is { IsPresent: false, IsExcused: false });

	/// <summary>
	/// Lateness counts any unexcused record with a positive delay, whether or not it is marked
	/// present.
	/// </summary>
	public static IEnumerable<Attendance> Tardiness(this Platform.Models.Security.Identity.Account account, QueryFilter queryFilter) =>
		account.Assiduities.Where(t =>
			t.EventDate >= queryFilter.StartOn && t.EventDate <= queryFilter.EndsOn && t.Tardiness > TimeSpan.Zero && !t.IsExcused);

	public static IEnumerable<Attendance> Tardiness(this Schedule schedule, QueryFilter queryFilter) =>
		schedule.Assiduities.Where(t =>
			t.EventDate >= queryFilter.StartOn && t.EventDate <= queryFilter.EndsOn && t.Tardiness > TimeSpan.Zero && !t.IsExcused);

	/// <summary>
	/// Keeps schedules the staff member teaches or supervises whose rule period either covers the
	/// whole window, starts strictly inside it, or ends strictly inside it. The schedule must also
	/// be undeleted and tied to at least one undeleted course.
	/// </summary>
	public static IEnumerable<Schedule> Supervisions(this Staff staff, IEnumerable<Schedule> schedules,
		SearchFilter queryFilter) =>
		schedules.Where(schedule =>
			(schedule.TeacherId == staff.Id || schedule.Supervisors.Any(e => e.Id == staff.Id)) &&
			((schedule.RRule.StartOn <= queryFilter.StartOn && schedule.RRule.EndsOn >= queryFilter.EndsOn) ||
			 (schedule.RRule.StartOn > queryFilter.StartOn && schedule.RRule.StartOn < queryFilter.EndsOn) ||
			 (schedule.RRule.EndsOn > queryFilter.StartOn && schedule.RRule.EndsOn < queryFilter.EndsOn)) &&
			schedule is { DeletedOn: null } && schedule.Discipline.Courses.Any(e => e is { DeletedOn: null }));

	public static IEnumerable<Schedule> Schedules(this Staff staff, QueryFilter queryFilter) =>
		staff.Schedules.Between(queryFilter.StartOn, queryFilter.EndsOn);

	public static IEnumerable<Schedule> Schedules(this Discipline discipline, SearchFilter queryFilter) =>
		discipline.Schedules.Between(queryFilter.StartOn, queryFilter.EndsOn);

	public static IEnumerable<Schedule> Exams(this Discipline discipline, SearchFilter queryFilter) =>
		discipline.Schedules.Between(queryFilter.StartOn, queryFilter.EndsOn).Where(e => e.Activity.IsGraded);

	public static IEnumerable<Schedule> Schedules(this Group group, SearchFilter queryFilter) =>
		group.Courses.SelectMany(e => e.Discipline.Schedules(queryFilter));

	public static IEnumerable<Schedule> Exams(this Group group, SearchFilter queryFilter) =>
		group.Courses.SelectMany(e => e.Discipline.Exams(queryFilter));

	public static IEnumerable<Enrollment> Enrollments(
		this Student student,
		SearchFilter queryFilter) =>
		student.Enrollments.Where(e => e.Campaign.Between(queryFilter.StartOn, queryFilter.EndsOn) &&
									   e.Status == EnrollmentStatus.Enrolled);

	/// <summary>
	/// Collects disciplines from two sources: courses the student chose in each active enrollment,
	/// and the required courses of the enrolled group. A course or group deleted after the window
	/// end still counts. Distinct keeps a discipline reached both ways from being expanded twice.
	/// </summary>
	public static IEnumerable<Schedule> Schedules(this Student student, SearchFilter queryFilter)
	{
		var enrollments = student.Enrollments(queryFilter).ToList();
		var schedules = new List<Schedule>();
		var disciplines = new List<Discipline>();

		// Compute for courses chosen in the enrollment
		disciplines.AddRange(enrollments.SelectMany(e =>
			e.Courses.Where(v => (v.DeletedOn == null || v.DeletedOn > queryFilter.EndsOn) &&
								 (v.Group.DeletedOn == null || v.Group.DeletedOn > queryFilter.EndsOn)).Select(v => v.Discipline)));

		// Compute for enroll in group
		disciplines.AddRange(enrollments.SelectMany(e => e.Group.Courses.Where(v =>
			v.Requirement == Requirement.Required &&
			(v.DeletedOn == null || v.DeletedOn > queryFilter.EndsOn) &&
			(v.Group.DeletedOn == null || v.Group.DeletedOn > queryFilter.EndsOn)).Select(v => v.Discipline)));


		foreach (var discipline in disciplines.Distinct())
			schedules.AddRange(discipline.Schedules(queryFilter).ToList());

		// Distinct again, because different disciplines can return the same schedule.
		return schedules.Distinct();
	}

	/// <summary>
	/// Builds one dated event from a schedule. Times come from the rule, and a missing
	/// StartAt/EndsAt becomes a zero TimeSpan. The permission flags set here are provisional and
	/// are narrowed later by ResolvePermissions.
	/// </summary>
	public static ScheduleEvent Event(this Schedule schedule, DateTimeOffset scheduleDate, long accountId, bool showStaff = false)
	{
		var @event = new ScheduleEvent
		{
			Id = schedule.Id, Room = schedule.Room?.Name?.Titleize(), EventDate = scheduleDate.LocalDateTime,
			StartAt = schedule.RRule.StartAt.ToTimeSpan().GetValueOrDefault(),
			EndsAt = schedule.RRule.EndsAt.ToTimeSpan().GetValueOrDefault()
		};
		const string foreground = "White";
		var discipline = schedule.Discipline;
		@event.Foreground = foreground;
		@event.Discipline = discipline?.Name?.Titleize();
		@event.Color = schedule.Activity?.Color;
		@event.Activity = schedule.Activity?.Name;
		@event.Description = $"{schedule.Activity?.Name} - {discipline?.Name}";

		if (schedule.Supervisors.Any())
		{
			// A single supervisor uses the localized "supervised by" format, while several are
			// listed below a heading through Humanizer.
			if (schedule.Supervisors.Count == 1)
				@event.Description +=
					$"{Environment.NewLine}{string.Format(Lang.Supervised_by__0_, schedule.Supervisors.First().Account?.FullName)}";
			else
			{
				@event.Description += $"{Environment.NewLine}{Lang.Supervisors}";
				@event.Description += $"{Environment.NewLine}{schedule.Supervisors.Select(e => e.Account.FullName).Humanize(Environment.NewLine)}";
			}
		}

		// Student views show the teacher's name. Staff views show which group or groups the
		// discipline serves, cut to 25 characters.
		if (!showStaff)
			@event.Owner = schedule.Teacher?.Account?.FullName;
		else
		{
			// Zero or one course shows that group's number, and more courses show a label followed
			// by every group number. With a null discipline both comparisons are false, so Owner
			// is left unset before truncation.
			if (schedule.Discipline?.Courses.Count < 2)
				@event.Owner = schedule.Discipline?.Courses.FirstOrDefault()?.Group?.Number;
			else if (schedule.Discipline?.Courses.Count > 1)
			{
				@event.Owner = Lang.Common_courses_;

				foreach (var course in schedule.Discipline?.Courses ?? Array.Empty<Course>())
					@event.Owner += $"{course.Group.Number} ";
			}

			@event.Owner = @event.Owner.Truncate(25);
		}

		// Only a slot that is running today, with UTC time of day between StartAt and EndsAt,
		// becomes red.
		if (scheduleDate.Date < DateTimeOffset.UtcNow.Date)
			@event.Foreground = foreground;
		else if (scheduleDate.Date == DateTimeOffset.UtcNow.Date)
		{
			if (@event.EndsAt < DateTimeOffset.UtcNow.TimeOfDay)
				@event.Foreground = foreground;

			if (@event.StartAt <= DateTimeOffset.UtcNow.TimeOfDay)
				if (@event.EndsAt >= DateTimeOffset.UtcNow.TimeOfDay)
					@event.Foreground = "Red";
		}

		@event.ActivityColor = @event.Foreground;
		// Attendance is offered when the activity takes attendance or the viewer supervises this
		// schedule. Grading is offered when the activity is graded or the viewer is a grader.
		@event.CanTakenAttendance = schedule.Activity?.IsAttendanceTaken == true ||
									schedule.Supervisors.Any(p => p.AccountId == accountId);
		@event.CanGraded = schedule.Activity?.IsGraded == true ||
						   schedule.Graders.Any(e => e.AccountId == accountId);
		@event.CanAssignSupervisor = schedule.Activity?.IsAttendanceTaken == true ||
									 schedule.Activity?.IsGraded == true;
		@event.CanAssignGrader = schedule.Activity?.IsGraded == true;
		@event.CanAssignTeacher = schedule.Activity?.IsStaffRequired == true;

		return @event;
	}

	/// <summary>
	/// The filter is built from the single date, and each schedule is expanded only within it. The
	/// result is sorted by date, then start time, and materialized.
	/// </summary>
	public static IEnumerable<ScheduleEvent> Schedule(
		this Student student,
		DateTimeOffset scheduleDate)
	{
		var queryFilter = new SearchFilter(scheduleDate);

		return student.Schedules(queryFilter)
			.SelectMany(e => e.Occurrences(queryFilter).Select(o => e.Event(o, student.AccountId)))
			.OrderBy(e => e.EventDate)
			.ThenBy(e => e.StartAt)
			.ToList();
	}

	/// <summary>
	/// The null-forgiving operator passes a possibly null filter to Schedules, while Occurrences
	/// does accept null.
	/// </summary>
	public static IEnumerable<ScheduleEvent> Schedule(
		this Student student,
		QueryFilter? queryFilter) =>
		student.Schedules(queryFilter!)
			.SelectMany(e => e.Occurrences(queryFilter).Select(o => e.Event(o, student.AccountId)))
			.OrderBy(e => e.EventDate)
			.ThenBy(e => e.StartAt)
			.ToList();

	/// <summary>
	/// Attendance and grading are blocked for events that have not started yet. Otherwise each
	/// stays on only when the event flag is set and the school-level write right for that record
	/// type is granted.
	/// </summary>
	public static async Task<ScheduleEvent> ResolvePermissions(this ScheduleEvent @event, long schoolId,
		AuthzService authz, CancellationToken token)
	{
		if ((@event.EventDate > DateTimeOffset.UtcNow) ||
			(@event.EventDate.Date == DateTimeOffset.UtcNow.Date && @event.StartAt > DateTimeOffset.UtcNow.LocalDateTime.TimeOfDay))
		{
			@event.CanTakenAttendance = false;
			@event.CanGraded = false;
		}
		else
		{
			var isAttendanceTaker = await authz.CanWrite<Platform.Models.Examinations.Assiduity>(schoolId, token);
			var isGradeSetter = await authz.CanWrite<Platform.Models.Examinations.Mark>(schoolId, token);

			if (!isAttendanceTaker || !@event.CanTakenAttendance)
				@event.CanTakenAttendance = false;

			if (!isGradeSetter || !@event.CanGraded)
				@event.CanGraded = false;
		}

		var isWriter = await authz.CanWrite<Schedule>(schoolId, token);

		if (!isWriter)
			@event.CanAssignSupervisor = false;

		if (!isWriter)
			@event.CanAssignGrader = false;

		if (!isWriter)
			@event.CanAssignTeacher = false;

		// SMS depends on CanGraded after narrowing, so future events never allow sending.
		@event.CanSendSms = @event.CanGraded && await authz.CanWrite<Platform.Models.Communication.Delivery>(schoolId, token);
		@event.CanWrite = isWriter;

		return @event;
	}

	/// <summary>
	/// Streaming version of the single-event overload. The four authorization checks run once
	/// before enumeration and are reused for every event, instead of being queried per event.
	/// </summary>
	public static async IAsyncEnumerable<ScheduleEvent> ResolvePermissions(
		this IAsyncEnumerable<ScheduleEvent> events,
		long schoolId,
		AuthzService authz,
		[EnumeratorCancellation] CancellationToken token)
	{
		var isWriter = await authz.CanWrite<Schedule>(schoolId, token);
		var isAttendanceTaker = await authz.CanWrite<Platform.Models.Examinations.Assiduity>(schoolId, token);
		var isGradeSetter = await authz.CanWrite<Platform.Models.Examinations.Mark>(schoolId, token);
		var isSmsSender = await authz.CanWrite<Platform.Models.Communication.Delivery>(schoolId, token);

		await foreach (var @event in events)
		{
			if ((@event.EventDate > DateTimeOffset.UtcNow) ||
				(@event.EventDate.Date == DateTimeOffset.UtcNow.Date && @event.StartAt > DateTimeOffset.UtcNow.LocalDateTime.TimeOfDay))
			{
				@event.CanTakenAttendance = false;
				@event.CanGraded = false;
			}
			else
			{
				if (!isAttendanceTaker || @event.CanTakenAttendance == false)
					@event.CanTakenAttendance = false;

				if (!isGradeSetter || @event.CanGraded == false)
					@event.CanGraded = false;
			}

			// The assignment flags also require the schedule write right, on top of what Event
			// allowed.
			if (!isWriter || @event.CanAssignSupervisor == false)
				@event.CanAssignSupervisor = false;

			if (!isWriter || @event.CanAssignGrader == false)
				@event.CanAssignGrader = false;

			if (!isWriter || @event.CanAssignTeacher == false)
				@event.CanAssignTeacher = false;

			@event.CanSendSms = @event.CanGraded && isSmsSender;

			@event.CanWrite = isWriter;

			yield return @event;
		}
	}


	/// <summary>
	/// Sets only the update and delete flags from the schedule rights. It is independent of
	/// ResolvePermissions and can be called before or after it.
	/// </summary>
	public static async Task<ScheduleEvent> SetAccess(this ScheduleEvent @event, long schoolId, AuthzService authz,
		CancellationToken token)
	{
		@event.CanUpdate = await authz.CanUpdate<Schedule>(schoolId, token);
		@event.CanDelete = await authz.CanDelete<Schedule>(schoolId, token);

		return @event;
	}

	/// <summary>
	/// Produces exam occurrences for a group in staff view, so Owner shows group numbers, sorted by
	/// date then start. The body is synchronous, and the final await is there only so the method
	/// can be an async iterator.
	/// </summary>
	public static async IAsyncEnumerable<ScheduleEvent> ExamsEvents(
		this Platform.Models.Groups.Group group,
		SearchFilter queryFilter, long accountId)
	{
		foreach (var e in group.Exams(queryFilter).Distinct().SelectMany(e => e.Occurrences(queryFilter).Select(o => e.Event(o, accountId, true)))
			.OrderBy(e => e.EventDate)
			.ThenBy(e => e.StartAt))
			yield return e;

		await Task.CompletedTask;
	}

	/// <summary>
	/// A schedule is kept when its rule period contains the date, it was not deleted by then, and
	/// at least one course and its group were still live on that date.
	/// </summary>
	public static async IAsyncEnumerable<ScheduleEvent> Schedule(this Staff staff, DateTimeOffset scheduleDate,
		AuthzService authz, [EnumeratorCancellation] CancellationToken token)
	{
		var schedules = staff.Schedules.Where(schedule =>
			schedule.Discipline.Courses.Any(e => (e.DeletedOn == null || e.DeletedOn > scheduleDate) &&
												 (e.Group.DeletedOn == null || e.Group.DeletedOn > scheduleDate))
			&& schedule.RRule.StartOn <= scheduleDate &&
			schedule.RRule.EndsOn >= scheduleDate && (schedule.DeletedOn == null || schedule.DeletedOn > scheduleDate)).Distinct();

		// Sorting happens inside SelectMany for each schedule, so the stream is ordered within a
		// schedule but not across schedules. Each event awaits its own authorization calls.
		foreach (var schedule in schedules.SelectMany(e =>
					 e.Occurrences(new SearchFilter(scheduleDate))
						 .Select(v => e.Event(v, staff.AccountId, true))
						 .OrderBy(v => v.EventDate)
						 .ThenBy(v => v.StartAt)))
			yield return await schedule.ResolvePermissions(staff.SchoolId, authz, token);
	}

	public static async IAsyncEnumerable<ScheduleEvent> Schedule(this Staff staff, QueryFilter queryFilter,
		AuthzService authz, [EnumeratorCancellation] CancellationToken token)
	{
		// Unlike the date overload, deletion is checked strictly here: any deleted course or group
		// is excluded, regardless of when it was deleted.
		var schedules = staff.Schedules.Between(queryFilter.StartOn, queryFilter.EndsOn).Where(e => e.Discipline.Courses.Any(v => v is { DeletedOn: null, Group.DeletedOn: null })).Distinct();

		foreach (var schedule in schedules.SelectMany(e => e.Occurrences(queryFilter).Select(v => e.Event(v, staff.AccountId, true))
					 .OrderBy(v => v.EventDate)
					 .ThenBy(v => v.StartAt)))
			yield return await schedule.ResolvePermissions(staff.SchoolId, authz, token);
	}

	/// <summary>
	/// A missing attendance record counts as present. The match compares against the midnight of
	/// the given date, so records need a date-only EventDate to be found.
	/// </summary>
	public static bool IsPresent(this Platform.Models.Security.Identity.Account account, long scheduleId, DateTimeOffset date)
	{
		var assiduity = account.Assiduities.FirstOrDefault(t => t.ScheduleId == scheduleId && t.EventDate == date.Date);
		return assiduity?.IsPresent ?? true;
	}

	/// <summary>
	/// Returns the existing record for that exact schedule and date, or a new unsaved one attached
	/// to the account. The new record is not added to Assiduities, so a repeat call creates another
	/// one.
	/// </summary>
	public static Attendance Ticket(this Platform.Models.Security.Identity.Account account, long scheduleId, DateTimeOffset scheduleDate)
	{
		var model = account.Assiduities.FirstOrDefault(e => e.ScheduleId == scheduleId && e.EventDate == scheduleDate);

		if (model != null) return model;

		model = new Attendance
		{
			AccountId = account.Id, Account = account, ScheduleId = scheduleId,
			EventDate = scheduleDate
		};

		return model;
	}
}
