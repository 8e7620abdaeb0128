using galneTra.Academics.Models;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Schools;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.API;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Academics.Scheduling
{
	/// <summary>
	/// Service class for managing school schedules, staff assignments, and time-blocked calendar events.
	/// </summary>
	public partial class SchedulesService(Factory factory) : BaseAPI<Schedule, SchedulesService>(factory)
	{
		/// <summary>
		/// Generates schedule events for multiple days based on patterns (recurring or single)
		/// and checks for availability/conflicts for each date.
		/// </summary>
		public async IAsyncEnumerable<((long id, long? attendantId, long roleId, long? accountId) item, ScheduleEvent @event)>
			Generate(
				GenerateScheduleForm form,
				[EnumeratorCancellation] CancellationToken token)
		{
			// Load the group whose schedules are generated, with its enrolled students (the roster)
			var formGroup = await _repository.Of<Group>(true)
				.Include(e => e.Enrollments).ThenInclude(e => e.Student).ThenInclude(e => e.Account)
				.FirstOrDefaultAsync(e => e.Id == (long)form.GroupId, token);
			if (formGroup == null) yield break;

			// For each schedule of the group
			foreach (var schedule in await Schedules(new QueryFilter { GroupId = form.GroupId })
				.Include(e => e.Room).Include(e => e.Discipline).Include(e => e.Teacher!.Account)
				.Include(e => e.Supervisors).ThenInclude(e => e.Account).Include(e => e.Graders).ThenInclude(e => e.Account)
				.ToListAsync(token))
			{
				var startTime = (schedule.RRule?.StartAt ?? default).ToTimeSpan();
				var endTime = (schedule.RRule?.EndsAt ?? default).ToTimeSpan();

				// Yield schedule context event (new schedule marker)
				yield return ((
					id: schedule.Id, attendantId: null, roleId: 0, accountId: null),
					new ScheduleEvent
					{
						EventDate = (form.StartOn ?? DateTime.UtcNow).ToUniversalTime(),
						StartAt = startTime,
						EndsAt = endTime,
						Room = schedule.Room?.Name,
						Discipline = schedule.Discipline?.Name,
						Group = formGroup.FullName,
						Teacher = schedule.Teacher?.FullName,
						TeacherId = schedule.TeacherId,
						Link = schedule.Link
					});

				// Generate dates from schedule's recurring RRule pattern only
				var scheduleDates = schedule.RRule.Occurrences(new SearchFilter
				{
					StartOn = form.StartOn,
					EndsOn = form.EndsOn
				});

				// For each generated date for this schedule
				foreach (var scheduleDate in scheduleDates)
				{
					// 1. Check Room Availability (if specified)
					if (schedule.RoomId.HasValue)
					{
						// Each date is checked on its own: the filter is narrowed to that single
						// day, and only its weekday is passed.
						var roomAvailability = await IsRoomFree(
							roomId: schedule.RoomId.Value,
							weekDays: [scheduleDate.DayOfWeek],
							excludeScheduleId: schedule.Id,
							excludeGroupId: null,
							queryFilter: new SearchFilter
							{
								StartOn = scheduleDate,
								EndsOn = scheduleDate, StartAt = schedule.RRule?.StartAt, EndsAt = schedule.RRule?.EndsAt
							},
							token: token);

						// An event is yielded only when the result wraps an IResult. Any other
						// action result yields nothing for this date.
						if (roomAvailability is var roomResultModel)
						{
							var room = schedule.Room;
							// If the room is missing, the rest of this date's checks are skipped,
							// including the group, staff and roster checks, because continue moves
							// to the next date.
							if (room == null) continue;

							// Only the Minutes component of EndsIn is used, not TotalMinutes. For
							// example, 1 h 30 min adds 30 minutes.
							var end = endTime;

							// Error maps to Conflict, Warning maps to Warning, and anything else
							// maps to OK. Pending is not distinguished for rooms.
							yield return ((
								id: 0, attendantId: null, roleId: 0, accountId: null),
								new ScheduleEvent
								{
									EventDate = scheduleDate.UtcDateTime,
									Room = room.Name,
									StartAt = startTime,
									EndsAt = end,
									Status = roomResultModel is galneTra.Platform.Standard.Models.Error ? EventStatus.Conflict : EventStatus.OK,
									Warnings = (roomResultModel as galneTra.Platform.Standard.Models.Error)?.Detail
								});
						}
					}

					// 2. Check Group Availability (if specified)
					if (formGroup != null)
					{
						var groupAvailability = await IsGroupFree(
							groupId: formGroup.Id,
							weekDays: [scheduleDate.DayOfWeek],
							forRequirement: formGroup.Requirement,
							excludeScheduleId: schedule.Id,
							excludeGroupId: null,
							queryFilter: new SearchFilter
							{
								StartOn = scheduleDate,
								EndsOn = scheduleDate, StartAt = schedule.RRule?.StartAt, EndsAt = schedule.RRule?.EndsAt
							},
							token: token);

						if (groupAvailability is var groupResultModel)
						{
							var group = formGroup;
							// If the group is missing, every remaining check for this date is
							// skipped, not just the group event.
							if (group == null) continue;

							var end = endTime;

							yield return ((
								id: 0, attendantId: null, roleId: 0, accountId: null),
								new ScheduleEvent
								{
									EventDate = scheduleDate.UtcDateTime,
									Group = group.FullName,
									StartAt = startTime,
									EndsAt = end,
									Status = groupResultModel is galneTra.Platform.Standard.Models.Error ? EventStatus.Conflict : EventStatus.OK,
									Warnings = (groupResultModel as galneTra.Platform.Standard.Models.Error)?.Detail
								});
						}
					}

					// 3. Check Supervisor Availability (for each supervisor)
					if (schedule.Supervisors != null)
					{
						// Role ids in the yielded tuple tell the rows apart: 0 for the marker,
						// room and group, 1 for supervisors, 2 for teachers, 3 for graders, and 4
						// for students.
						foreach (var supervisor in schedule.Supervisors)
						{
							// The staff record is found by the key taken from the supervisor's
							// person id. Person is dereferenced with the null-forgiving operator,
							// so a null Person throws.
							var staff = supervisor;
							// A staff member who cannot be found only skips this supervisor; the
							// rest are still checked.
							if (staff == null) continue;

							var supervisorAvailability = await IsStaffFree(
								staffId: staff.Id,
								weekDays: [scheduleDate.DayOfWeek],
								excludeScheduleId: schedule.Id,
								excludeGroupId: null,
								queryFilter: new SearchFilter
								{
									StartOn = scheduleDate,
									EndsOn = scheduleDate, StartAt = schedule.RRule?.StartAt, EndsAt = schedule.RRule?.EndsAt
								},
								token: token);

							// Staff results add a fourth mapping: Pending becomes
							// EventStatus.Pending.
							if (supervisorAvailability is var supervisorResultModel)
							{
								var end = endTime;

								yield return ((
									id: 0, attendantId: null, roleId: 1, accountId: null),
									new ScheduleEvent
									{
										EventDate = scheduleDate.UtcDateTime,
										Teacher = staff.FullName,
										TeacherId = staff.Id,
										StartAt = startTime,
										EndsAt = end,
										Status = supervisorResultModel is galneTra.Platform.Standard.Models.Error ? EventStatus.Conflict : EventStatus.OK,
										Warnings = (supervisorResultModel as galneTra.Platform.Standard.Models.Error)?.Detail
									});
							}
						}
					}

					// 4. Check Teacher Availability (for each teacher)
					if (schedule.Teacher != null)
					{
						foreach (var teacher in new[] { schedule.Teacher })
						{
							// The lookup uses the teacher's person id as the Staff key, the same
							// as for supervisors.
							var staff = teacher;
							if (staff == null) continue;

							var teacherAvailability = await IsStaffFree(
								staffId: staff.Id,
								weekDays: [scheduleDate.DayOfWeek],
								excludeScheduleId: schedule.Id,
								excludeGroupId: null,
								queryFilter: new SearchFilter
								{
									StartOn = scheduleDate,
									EndsOn = scheduleDate, StartAt = schedule.RRule?.StartAt, EndsAt = schedule.RRule?.EndsAt
								},
								token: token);

							if (teacherAvailability is var teacherResultModel)
							{
								var end = endTime;

								yield return ((
									id: 0, attendantId: null, roleId: 2, accountId: null),
									new ScheduleEvent
									{
										EventDate = scheduleDate.UtcDateTime,
										Teacher = staff.FullName,
										TeacherId = staff.Id,
										Discipline = schedule.Discipline?.Name,
										StartAt = startTime,
										EndsAt = end,
										Status = teacherResultModel is galneTra.Platform.Standard.Models.Error ? EventStatus.Conflict : EventStatus.OK,
										Warnings = (teacherResultModel as galneTra.Platform.Standard.Models.Error)?.Detail
									});
							}
						}
					}

					// 5. Check Grader Availability (for each grader)
					if (schedule.Graders != null)
					{
						foreach (var grader in schedule.Graders)
						{
							// The lookup uses the grader's person id as the Staff key, the same as
							// for supervisors.
							var staff = grader;
							if (staff == null) continue;

							var graderAvailability = await IsStaffFree(
								staffId: staff.Id,
								weekDays: [scheduleDate.DayOfWeek],
								excludeScheduleId: schedule.Id,
								excludeGroupId: null,
								queryFilter: new SearchFilter
								{
									StartOn = scheduleDate,
									EndsOn = scheduleDate, StartAt = schedule.RRule?.StartAt, EndsAt = schedule.RRule?.EndsAt
								},
								token: token);

							if (graderAvailability is var graderResultModel)
							{
								var end = endTime;

								yield return ((
									id: 0, attendantId: null, roleId: 3, accountId: null),
									new ScheduleEvent
									{
										EventDate = scheduleDate.UtcDateTime,
										Teacher = staff.FullName,
										TeacherId = staff.Id,
										Discipline = schedule.Discipline?.Name,
										StartAt = startTime,
										EndsAt = end,
										Status = graderResultModel is galneTra.Platform.Standard.Models.Error ? EventStatus.Conflict : EventStatus.OK,
										Warnings = (graderResultModel as galneTra.Platform.Standard.Models.Error)?.Detail
									});
							}
						}
					}

					// 6. Check Student Roster Availability (for each student)
					if (formGroup.Enrollments != null)
					{
						foreach (var student in formGroup.Enrollments)
						{
							// A student is busy when another schedule of the student's groups overlaps this one.
							var person = student.Student;
							if (person == null) continue;

							var (startAt, endsAt) = (schedule.RRule?.StartAt, schedule.RRule?.EndsAt);
							var studentAvailability = await Schedules(new QueryFilter { StudentId = person.Id, StartOn = scheduleDate, EndsOn = scheduleDate })
								.AnyAsync(e => e.Id != schedule.Id && e.RRule!.ByDay!.Any(d => d == scheduleDate.DayOfWeek)
									&& (endsAt == null || e.RRule.StartAt < endsAt) && (startAt == null || e.RRule.EndsAt > startAt), token) ? Error(R.Group_is_busy) : Ok;

							if (studentAvailability is var studentResultModel)
							{
								var end = endTime;

								// Only roster rows set attendantId, to the person's id. Every
								// other row leaves it null.
								yield return ((
									
									id: 0, 
									attendantId: person.Id, 
									roleId: 4, 
									accountId: null),
									
									new ScheduleEvent
									{
										EventDate = scheduleDate.UtcDateTime,
										Description = person.Account?.FullName,
										Discipline = schedule.Discipline?.Name,
										StartAt = startTime,
										EndsAt = end,
										Status = studentResultModel is galneTra.Platform.Standard.Models.Error ? EventStatus.Conflict : EventStatus.OK,
										Warnings = (studentResultModel as galneTra.Platform.Standard.Models.Error)?.Detail
									});
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks if a room is available (free) at given weekdays.
		/// </summary>
		/// <param name="roomId">The ID of the room to check availability for.</param>
		/// <param name="weekDays">An array of <see cref="DayOfWeek"/> representing the days when room availability should be checked.</param>
		/// <param name="excludeScheduleId">Optional ID of a schedule to exclude from the availability check (used to ignore an existing schedule during updates).</param>
		/// <param name="excludeGroupId">Optional ID of a group to exclude from the availability check (used to bypass conflicts when scheduling a class, group mutual exclusion).</param>
		/// <param name="queryFilter">A filter defining the date range and other query constraints for the availability check.</param>
		/// <param name="token">A <see cref="CancellationToken"/> to observe while waiting for the asynchronous operation to complete.</param>
		/// <returns>An <see cref="IActionResult"/> indicating success with room details if available, or conflict messages if room is occupied.</returns>
		public async Task<IActionResult> IsRoomFree(
			long roomId,
			DayOfWeek[] weekDays,
			long? excludeScheduleId,
			long? excludeGroupId,
			SearchFilter queryFilter,
			CancellationToken token)
			{
				// Simple live conflict check: does any other schedule occupy this room on the requested days?
				var (startAt, endsAt) = (queryFilter.StartAt, queryFilter.EndsAt);
				var query = Schedules().Between(queryFilter.StartOn, queryFilter.EndsOn)
					.Where(e => e.RoomId == roomId
						&& e.RRule != null // We only check recurring schedules in this preview
						&& e.RRule.ByDay!.Any(d => weekDays.Contains(d))
						&& (endsAt == null || e.RRule.StartAt < endsAt) && (startAt == null || e.RRule.EndsAt > startAt)
					)
					.AsQueryable();

				// A zero exclusion id from the form was already turned into null, so zero never
				// filters anything.
				if (excludeScheduleId.HasValue)
					query = query.Where(e => e.Id != excludeScheduleId.Value);

				if (excludeGroupId.HasValue)
					query = query.Where(e => !e.Discipline!.Courses.Any(c => c.GroupId == excludeGroupId.Value));

				// Any single matching schedule counts as a conflict. The result is reported with
				// an Info-level message.
				var conflict = await query.FirstOrDefaultAsync(token);

				if (conflict is not null)
					return Error(R.Room_is_busy);

				// Room is free
				return Ok;
			}

		/// <summary>
		/// Checks if one or more staff members are available (free) at given weekdays.
		/// </summary>
		/// <param name="staffId">The ID of the staff to check availability for.</param>
		/// <param name="weekDays">An array of <see cref="DayOfWeek"/> representing the days when staff availability should be checked.</param>
		/// <param name="excludeScheduleId">Optional ID of a schedule to exclude from the availability check (used to ignore an existing schedule during updates).</param>
		/// <param name="excludeGroupId">Optional ID of a group to exclude from the availability check (used to bypass conflicts when scheduling a class, group mutual exclusion).</param>
		/// <param name="queryFilter">A filter defining the date range and other query constraints for the availability check.</param>
		/// <param name="token">A <see cref="CancellationToken"/> to observe while waiting for the asynchronous operation to complete.</param>
		/// <returns>An <see cref="IActionResult"/> indicating success if staff is available, or conflict messages if any staff is occupied.</returns>
		public async Task<IActionResult> IsStaffFree(
			long staffId,
			DayOfWeek[] weekDays,
			long? excludeScheduleId,
			long? excludeGroupId,
			SearchFilter queryFilter,
			CancellationToken token)
			{
				// Simple live conflict check: does any other schedule occupy any of these staff on the requested days?
				var (startAt, endsAt) = (queryFilter.StartAt, queryFilter.EndsAt);
				var query = Schedules().Between(queryFilter.StartOn, queryFilter.EndsOn)
					.Where(e => e.TeacherId == staffId
						&& e.RRule != null // We only check recurring schedules in this preview
						&& e.RRule.ByDay!.Any(d => weekDays.Contains(d))
						&& (endsAt == null || e.RRule.StartAt < endsAt) && (startAt == null || e.RRule.EndsAt > startAt)
					)
					.AsQueryable();

				// The exclusions here work the same way as in IsRoomFree.
				if (excludeScheduleId.HasValue)
					query = query.Where(e => e.Id != excludeScheduleId.Value);

				if (excludeGroupId.HasValue)
					query = query.Where(e => !e.Discipline!.Courses.Any(c => c.GroupId == excludeGroupId.Value));

				// The first matching schedule is treated as the conflict.
				var conflict = await query.FirstOrDefaultAsync(token);

				if (conflict is not null)
					return Error(R.Staff_is_busy);

				// Staff is free
				return Ok;
			}

		/// <summary>
		/// Checks if the materialized enrollment state for a single student belonging to a specific group is available/has no conflict at given weekdays.
		/// </summary>
		/// <param name="groupId">The ID of the group to check availability for.</param>
		/// <param name="weekDays">An array of <see cref="DayOfWeek"/> representing the days when student availability should be checked.</param>
		/// <param name="forRequirement">The value of <see cref="Requirement"/> defines how to check for availability, 
		/// if students are required to perform a task or require to be matriculated (Enrolled/Sitting/Attended)</param>
		/// <param name="excludeScheduleId">Optional ID of a schedule to exclude from the availability check (used to ignore an existing schedule during updates).</param>
		/// <param name="excludeGroupId">Optional ID of a group to exclude from the availability check (used to bypass conflicts when scheduling a class, group mutual exclusion).</param>
		/// <param name="queryFilter">A filter defining the date range and other query constraints for the availability check.</param>
		/// <param name="token">A <see cref="CancellationToken"/> to observe while waiting for the asynchronous operation to complete.</param>
		/// <returns>An <see cref="IActionResult"/> indicating success if student is available, or conflict messages if student is occupied.</returns>
		public async Task<IActionResult> IsGroupFree(
			long groupId,
			DayOfWeek[] weekDays,
			Requirement forRequirement,
			long? excludeScheduleId,
			long? excludeGroupId,
			SearchFilter queryFilter,
			CancellationToken token)
			{
				// Simple live conflict check: does any other schedule occupy this group on the requested days?
				var (startAt, endsAt) = (queryFilter.StartAt, queryFilter.EndsAt);
				var query = Schedules().Between(queryFilter.StartOn, queryFilter.EndsOn)
					.Where(e => e.Discipline!.Courses.Any(c => c.DeletedOn == null && c.GroupId == groupId)
						&& e.RRule != null // We only check recurring schedules in this preview
						&& e.RRule.ByDay!.Any(d => weekDays.Contains(d))
						&& (endsAt == null || e.RRule.StartAt < endsAt) && (startAt == null || e.RRule.EndsAt > startAt)
					)
					.AsQueryable();

				// When the excluded group equals groupId, the query can match nothing, so the
				// group always reads as free.
				if (excludeScheduleId.HasValue)
					query = query.Where(e => e.Id != excludeScheduleId.Value);

				if (excludeGroupId.HasValue)
					query = query.Where(e => !e.Discipline!.Courses.Any(c => c.GroupId == excludeGroupId.Value));

				var conflict = await query.FirstOrDefaultAsync(token);

				if (conflict is not null)
					return Error(R.Group_is_busy);

				// Group is free
				return Ok;
			}


		/// <summary>
		/// Retrieves a filtered collection of schedule holidays (institutional, religious, and national dates) 
		/// associated with the current organization's campaigns.
		/// </summary>
		/// <param name="queryFilter">
		/// The query filter containing query string parameters (such as starting and ending dates) used to 
		/// limit and filter the holiday range.
		/// </param>
		/// <param name="token">
		/// The <see cref="CancellationToken"/> to monitor for task cancellation requests, which prevents 
		/// hanging database calls.
		/// </param>
		/// <returns>
		/// A sequence of <see cref="DateSpan"/> objects representing holiday dates.
		/// </returns>
		public async IAsyncEnumerable<DateSpan> Holidays(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
		{
			// The holidays are the date spans of the filter's organisation.
			var organizationId = (long?)queryFilter.OrganizationId;
			var spans = _repository.Of<DateSpan>(true)
				.Where(e => organizationId == null || e.OrganizationId == organizationId)
				.AsQueryable();

			// This is a range-overlap test: a span qualifies if it starts on or before the end of
			// the filter and ends on or after its start. The filter is applied only when both
			// bounds are given.
			if (queryFilter.StartOn.HasValue && queryFilter.EndsOn.HasValue)
			{
				spans = spans.Where(e =>
					e.RRule.StartOn <= queryFilter.EndsOn && e.RRule.EndsOn >= queryFilter.StartOn);
			}

			await foreach (var e in spans.AsAsyncEnumerable().WithCancellation(token))
			{
				yield return e;
			}
		}

		/// <summary>
		/// Retrieves all scheduled events for a given person ID on a specific date.
		/// </summary>
		/// <param name="ownerId">The ID of the person to retrieve schedules for.</param>
		/// <param name="scheduleDate">The specific date to filter schedules for.</param>
		/// <param name="scheduleOwner">The kind of resource time-blocking ledger.</param>
		/// <param name="token">A cancellation token to monitor for requests to abort the operation.</param>
		/// <returns>An asynchronous stream of schedule events.</returns>
		public IAsyncEnumerable<ScheduleEvent> ByDaily(long ownerId, DateTimeOffset scheduleDate, EntityKind scheduleOwner, CancellationToken token) =>
			// One day's events per owner kind are built by DailySchedules (SchedulesService.DailySchedules.cs).
			DailySchedules(ownerId, scheduleOwner, scheduleDate, token);

		/// <summary>
		/// Retrieves all times schedule event(ex.: matriculation, class, delivery, invoice, staff duties, accession etc.).
		/// </summary>
		/// <param name="queryFilter">The query filter containing query string ("StaffId", "OrganizationIdentifier").</param>
		/// <param name="token">A cancellation token to monitor for requests to abort the operation.</param>
		/// <returns>
		/// An asynchronous sequence of schedule events.
		/// </returns>
		public IAsyncEnumerable<ScheduleEvent> ByStaff(QueryFilter queryFilter, CancellationToken token) =>
			Events(queryFilter, token);


		/// <summary>
		/// Retrieves all times schedule event (ex.: matriculation, class, delivery, invoice, staff duties, accession etc.).
		/// </summary>
		/// <param name="queryFilter">The query filter containing query string ("StudentId", "OrganizationIdentifier").</param>
		/// <param name="token">A cancellation token to monitor for requests to abort the operation.</param>
		/// <returns>
		/// An asynchronous sequence of schedule events.
		/// </returns>
		public async IAsyncEnumerable<ScheduleEvent> ByStudent(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
		{
			// The whole result is buffered before anything is yielded, so nothing streams until
			// every event has been loaded.
			var schedules = await Events(queryFilter, token).ToListAsync(token);

			foreach (var @event in schedules)
			{
				yield return @event;
			}
		}

		/// <summary>
		/// Retrieves all times schedule event (ex.: matriculation, class, delivery, invoice, staff duties, accession etc.).
		/// </summary>
		/// <param name="queryFilter">The query filter containing query string ("GroupId", "OrganizationIdentifier").</param>
		/// <param name="token">A cancellation token to monitor for requests to abort the operation.</param>
		/// <returns>
		/// An asynchronous sequence of schedule events.
		/// </returns>
		public async IAsyncEnumerable<ScheduleEvent> ByGroup(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
		{
			// The result is buffered in full here as well, as in ByStudent.
			var schedules = await Events(queryFilter, token).ToListAsync(token);

			foreach (var @event in schedules)
			{
				yield return @event;
			}
		}

		/// <summary>
		/// Retrieves all times schedule event (ex.: matriculation, class, delivery, invoice, staff duties, accession etc.).
		/// </summary>
		/// <param name="accountId">The id of account for finding all course(s) the account taught or accepted.</param>
		/// <param name="queryFilter">The query filter containing query string ("OrganizationIdentifier").</param>
		/// <param name="token">A cancellation token to monitor for requests to abort the operation.</param>
		/// <returns>
		/// An asynchronous sequence of schedule events.
		/// </returns>
		public async IAsyncEnumerable<ScheduleEvent> ByAccount(long accountId, QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
		{
			// Only the first non-archived contract that has a staff record is used. An account
			// with none yields no events.
			var staff = await _repository.Of<Staff>(true)
				.Where(s => s.AccountId == accountId && s.DeletedOn == null)
				.FirstOrDefaultAsync(token);

			if (staff is not null)
			{
				// This mutates the caller's filter. Events then clears StaffId again after reading
				// it.
				queryFilter.StaffId = staff.Id;

				await foreach (var @event in Events(queryFilter, token))
				{
					yield return @event;
				}
			}
		}

		public IQueryable<Student> Attendants(long? disciplineId, DateTimeOffset? date)
		{
			// disciplineId and date are nullable only in their type; null throws here.
			ArgumentNullException.ThrowIfNull(disciplineId);

			ArgumentNullException.ThrowIfNull(date);

			// An enrollment counts if its status is not Undefined, its campaign covers the date,
			// and its group teaches the discipline. Distinct removes a student enrolled through
			// several groups.
			return _repository.Of<Enrollment>(true)
				.Where(e => e.Status != EnrollmentStatus.Waiting
					&& e.Campaign!.StartOn <= date && e.Campaign.EndsOn >= date
					&& e.Group!.Courses.Any(c => c.DisciplineId == disciplineId))
				.Select(e => e.Student)
				.Distinct();
		}

		public IQueryable<Student> Attendants(long? disciplineId, QueryFilter queryFilter)
		{
			ArgumentNullException.ThrowIfNull(disciplineId);

			// The campaign must overlap the filter range in one of three ways: it covers the whole
			// range, it starts inside it, or it ends inside it.
			return _repository.Of<Enrollment>(true)
				.Where(e => e.Status != EnrollmentStatus.Waiting
					&& e.Group!.Courses.Any(c => c.DisciplineId == disciplineId)
					&& (
						(e.Campaign!.StartOn <= queryFilter.StartOn && e.Campaign.EndsOn >= queryFilter.EndsOn)
					  || (e.Campaign.StartOn >= queryFilter.StartOn && e.Campaign.StartOn <= queryFilter.EndsOn)
					  || (e.Campaign.EndsOn >= queryFilter.StartOn && e.Campaign.EndsOn <= queryFilter.EndsOn)
				))
				.Select(e => e.Student)
				.Distinct();
		}

		/// <summary>
		/// Retrieves all times schedule event (ex.: matriculation, class, delivery, invoice, staff duties, accession etc.).
		/// </summary>
		/// <param name="group">The entity group for Enrollment for discipline (ex.: Class of students).</param>
		/// <param name="scheduleDate">The index of day of the week.</param>
		/// <param name="token">A cancellation token to monitor for requests to abort the operation.</param>
		/// <returns>
		/// An asynchronous sequence of schedule events.
		/// </returns>
		public async IAsyncEnumerable<ScheduleEvent> Events(Group group, DateTimeOffset scheduleDate, [EnumeratorCancellation] CancellationToken token)
		{
			var queryFilter = new QueryFilter(scheduleDate);

			// A null group leaves GroupId null, so the query is not narrowed by group.
			queryFilter.GroupId = group?.Id;

			// The token passed to this method is not forwarded, so cancelling it does not stop the
			// inner enumeration.
			await foreach (var schedule in Events(queryFilter, CancellationToken.None))
			{
				yield return schedule;
			}
		}

		/// <summary>
		/// Retrieves all times schedule event (ex.: matriculation, class, delivery, invoice, staff duties, accession etc.).
		/// </summary>
		/// <param name="group">The entity group for Enrollment for discipline (ex.: Class of students).</param>
		/// <param name="queryFilter">The query filter containing query string ("GroupId", "AttendantId", "StaffId", "RoleId").</param>
		/// <param name="token">A cancellation token to monitor for requests to abort the operation.</param>
		/// <returns>
		/// An asynchronous sequence of schedule events.
		/// </returns>
		public async IAsyncEnumerable<ScheduleEvent> Events(Group group, QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
		{
			// This overwrites any GroupId already on the filter, including setting it to null when
			// group is null.
			queryFilter.GroupId = group?.Id;

			await foreach (var schedule in Events(queryFilter, token))
			{
				yield return schedule;
			}
		}

		public async Task<double> AttendanceRate(List<Schedule> schedules, QueryFilter queryFilter, CancellationToken token)
		{
			var absentCount = schedules.Sum(e => e.Absents(queryFilter).Count());

			var attendantCount = 0;
			foreach (var schedule in schedules)
			{
				var count = await Attendants(schedule.DisciplineId, queryFilter).CountAsync(token);

				// The expected attendance is the number of enrolled students times the number of
				// occurrences of the rule in the range. For example, 25 students and 4 weekly
				// occurrences add 100.
				attendantCount += count * schedule.RRule.Occurrences(queryFilter).Count();
			}

			// Both counts are ints, so the division is integer division and is truncated before
			// the widening to double. For example, 7 absences over 30 expected attendances gives
			// 700 / 30 = 23, not 23.33. A zero numerator or a zero denominator returns 0, so there
			// is never a divide-by-zero.
			return absentCount == 0 || attendantCount == 0 ? 0 : (absentCount * 100) / attendantCount;
		}

		public async Task<double> TardinessRate(List<Schedule> schedules, QueryFilter queryFilter, CancellationToken token)
		{
			var lateCount = schedules.Sum(e => e.Tardiness(queryFilter).Count());

			var attendantCount = 0;
			foreach (var schedule in schedules)
			{
				var count = await Attendants(schedule.DisciplineId, queryFilter).CountAsync(token);

				// This denominator is built the same way as in AttendanceRate, so the two rates
				// can be compared on the same basis.
				attendantCount += count * schedule.RRule.Occurrences(queryFilter).Count();
			}

			// Integer division truncates here too. For example, 5 late arrivals over 120 expected
			// attendances gives 500 / 120 = 4. If either count is zero, the result is 0.
			return lateCount == 0 || attendantCount == 0 ? 0 : (lateCount * 100) / attendantCount;
		}

		/// <summary>
		/// Retrieves all times schedule event (ex.: matriculation, class, delivery, invoice, staff duties, accession etc.).
		/// </summary>
		/// <param name="staffId">Numeric id is the unique identifier of identity card have the same first and last names, 
		/// middle names (paternal and maternal filiations), have the same age and live in the 
		/// locality and street. Within a family, most of this information is insufficient to 
		/// distinguish the members.</param>
		/// <param name="scheduleDate">The index of day of the week.</param>
		/// <param name="token">A cancellation token to monitor for requests to abort the operation.</param>
		/// <returns>
		/// An asynchronous sequence of schedule events.
		/// </returns>
		public async IAsyncEnumerable<ScheduleEvent> StaffSchedules(Id? staffId, DateTimeOffset scheduleDate, [EnumeratorCancellation] CancellationToken token)
		{
			var queryFilter = new QueryFilter(scheduleDate);

			queryFilter.StaffId = staffId?.Value;

			await foreach (var schedule in Events(queryFilter, token))
			{
				yield return schedule;
			}
		}

		/// <summary>
		/// Retrieves all times schedule event (ex.: matriculation, class, delivery, invoice, staff duties, accession etc.).
		/// </summary>
		/// <param name="queryFilter">The query filter containing query string ("OrganizationId", "StaffId", "AttendantId", "RoleId", "StartOn", "Ends").</param>
		/// <param name="token">A cancellation token to monitor for requests to abort the operation.</param>
		/// <returns>
		/// An asynchronous sequence of schedule events.
		/// </returns>
		public async IAsyncEnumerable<ScheduleEvent> Events(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
		{
			// The schedules the filter selects (staff, student, group, room, dates) are expanded into
			// one event per occurrence of their rule.
			var schedules = await Schedules(queryFilter)
				.Include(e => e.Teacher).ThenInclude(e => e!.Account)
				.Include(e => e.Room)
				.Include(e => e.Discipline)
				.ToListAsync(token);

			foreach (var schedule in schedules.SelectMany(e => ToScheduleEvents(e, queryFilter, _account?.Id)))
			{
				yield return schedule;
			}
		}

		public async IAsyncEnumerable<ScheduleEvent> ResolvePermissions(IAsyncEnumerable<ScheduleEvent> events, long organizationId, [EnumeratorCancellation] CancellationToken token)
		{
			await foreach (var @event in events)
			{
				// Events are resolved one at a time in order. Each one runs its own permission
				// checks.
				yield return await ResolvePermissions(@event, organizationId, token);
			}
		}

		public async Task<ScheduleEvent> ResolvePermissions(ScheduleEvent @event, long? organizationId, CancellationToken token)
		{
			// Events that have not started yet cannot be attended or graded
			if (@event.EventDate > DateTimeOffset.UtcNow
				|| (@event.EventDate.Date == DateTimeOffset.UtcNow.Date && @event.StartAt > DateTimeOffset.UtcNow.LocalDateTime.TimeOfDay))
			{
				@event.CanTakenAttendance = false;
				@event.CanGraded = false;
			}
			else
			{
				// These checks run only for events that have already started.
				bool isAttendanceTaker = await _authz.CanWrite<Assiduity>(organizationId, token: token);
				bool isGradeTaker = await _authz.CanWrite<Mark>(organizationId, token: token);
				// These flags can only be cleared, never set, so an event keeps a capability only
				// if it already had it and the user may write the matching entity.
				if (!isAttendanceTaker || !@event.CanTakenAttendance)
				{
					@event.CanTakenAttendance = false;
				}

				if (!isGradeTaker || !@event.CanGraded)
				{
					@event.CanGraded = false;
				}
			}

			// Schedule write permission decides Action: Update for writers and Undefined
			// otherwise.
			bool isWriter = await _authz.CanWrite<Schedule>(organizationId, token: token);
			if (!isWriter)
			{
				@event.CanAssignSupervisor = false;
			}

			if (!isWriter)
			{
				@event.CanAssignGrader = false;
			}

			if (!isWriter)
			{
				@event.CanAssignTeacher = false;
			}

			// This reads CanGraded after it has been resolved above, so SMS sending needs both a
			// grade permission and a delivery-item permission.
			@event.CanSendSms = @event.CanGraded && await _authz.CanWrite<DeliveryItem>(organizationId, token: token);

			@event.Action = isWriter ? EntityAction.Update : EntityAction.Default;

			return @event;
		}
	}
}
