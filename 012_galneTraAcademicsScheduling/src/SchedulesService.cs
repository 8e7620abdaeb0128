using galneTra.Academics.Models;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Faculties;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Staffs;
using galneTra.Academics.Scheduling.Extensions;
using galneTra.Academics.Support.RRules;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Personnel;
using galneTra.Academics.ViewModels.Schools;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Filters;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Views;
using galneTra.Data.Repositories.Services.Standard.Extensions;
using galneTra.Platform.API;
using galneTra.Platform.Localization.Localizers;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Personnel;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Queries.Enums;
using galneTra.Platform.Standard.Models.Resources;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Sorts;
using galneTra.Platform.Standard.ViewModels.Queries;
using galneTra.Security.Models.Accounts;
using galneTra.Security.Models.Ring;
using galneTra.Security.Models.Ring.Entitlements;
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
using galneTra.Platform.API.Social;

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
			// Load OnBehalfOf for schedule save
			var onBehalfOfAccount = await Security.Accounts
				.SingleOrDefaultAsync(e => e.Person != null && e.PersonId == form.OnBehalfOf!.Id
					&& (e.Status == LoginStatus.Active || e.Status == LoginStatus.Pendent), token);

			// The on-behalf-of account is looked up once and reused in every schedule marker
			// below. It must be an Active or Pendent login that has a person. SingleOrDefaultAsync
			// throws if more than one account matches.
			var onBehalfOf = await onBehalfOfAccount.ResolveOnBehalfOf(Factory.Models, token: token);

			// For each schedule entry in form
			foreach (var schedule in form.Schedules)
			{
				// Yield schedule context event (new schedule marker)
				yield return ((
					id: 0, attendantId: null, roleId: 0, accountId: null),
					new ScheduleEvent
					{
						Schedule = new ScheduleView
						{
							StartTime = schedule.StartTime,
							StartDate = form.StartOn.ToUniversalTime(),
							EndDate = form.EndsOn.ToUniversalTime(),
							OnBehalfOf = onBehalfOf,
							EndsIn = schedule.EndsIn,
							Notes = schedule.Notes,
							Pattern = schedule.Pattern,
							WeekDays = schedule.WeekDays,
							RRule = schedule.RRule,
							Room = schedule.Room,
							RoomId = schedule.RoomId,
							Discipline = schedule.Discipline,
							DisciplineId = schedule.DisciplineId,
							Shift = schedule.Shift,
							ShiftId = schedule.ShiftId,
							Group = schedule.Group,
							GroupId = schedule.GroupId,
							Supervisors = schedule.Supervisors?.Select(a => new AccountXView { Account = a, AccountId = a.Id }),
							Teachers = schedule.Teachers?.Select(t => new TeacherXView { Staff = t, StaffId = t.StaffId, DisciplineId = t.DisciplineId }),
							Graders = schedule.Graders?.Select(g => new GraderXView { Staff = g, StaffId = g.Id, DisciplineId = g.DisciplineId }),
							Rosters = schedule.Rosters?.Select(r => new RosterView { Student = r, StudentId = r.Id })
						}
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
							excludeScheduleId: form.ExcludeScheduleId == 0 ? null : form.ExcludeScheduleId,
							excludeGroupId: form.ExcludeGroupId == 0 ? null : form.ExcludeGroupId,
							queryFilter: new SearchFilter
							{
								StartOn = scheduleDate,
								EndsOn = scheduleDate
							},
							token: token);

						// An event is yielded only when the result wraps an IResult. Any other
						// action result yields nothing for this date.
						if (roomAvailability is ObjectResult roomResult && roomResult.Value is IResult roomResultModel)
						{
							var room = await Factory.Models.Rooms.FindAsync(schedule.RoomId.Value, token: token);
							// If the room is missing, the rest of this date's checks are skipped,
							// including the group, staff and roster checks, because continue moves
							// to the next date.
							if (room == null) continue;

							// Only the Minutes component of EndsIn is used, not TotalMinutes. For
							// example, 1 h 30 min adds 30 minutes.
							var end = schedule.StartTime.Add(System.TimeSpan.FromMinutes(schedule.EndsIn.Minutes));

							// Error maps to Conflict, Warning maps to Warning, and anything else
							// maps to OK. Pending is not distinguished for rooms.
							yield return ((
								id: 0, attendantId: null, roleId: 0, accountId: null),
								new ScheduleEvent
								{
									EventDate = scheduleDate.UtcDateTime,
									Room = room,
									RoomId = schedule.RoomId.Value,
									StartAt = schedule.StartTime,
									EndAt = end,
									Status = roomResultModel.State == ResultState.Error
										? EventStatus.Conflict
										: roomResultModel.State == ResultState.Warning
											? EventStatus.Warning
											: EventStatus.OK,
									Warnings = roomResultModel.Messages
								});
						}
					}

					// 2. Check Group Availability (if specified)
					if (schedule.GroupId.HasValue)
					{
						var groupAvailability = await IsGroupFree(
							groupId: schedule.GroupId.Value,
							weekDays: [scheduleDate.DayOfWeek],
							forRequirement: schedule.ForRequirement,
							excludeScheduleId: form.ExcludeScheduleId == 0 ? null : form.ExcludeScheduleId,
							excludeGroupId: form.ExcludeGroupId == 0 ? null : form.ExcludeGroupId,
							queryFilter: new SearchFilter
							{
								StartOn = scheduleDate,
								EndsOn = scheduleDate
							},
							token: token);

						if (groupAvailability is ObjectResult groupResult && groupResult.Value is IResult groupResultModel)
						{
							var group = await Factory.Models.Groups.FindAsync(schedule.GroupId.Value, token: token);
							// If the group is missing, every remaining check for this date is
							// skipped, not just the group event.
							if (group == null) continue;

							var end = schedule.StartTime.Add(System.TimeSpan.FromMinutes(schedule.EndsIn.Minutes));

							yield return ((
								id: 0, attendantId: null, roleId: 0, accountId: null),
								new ScheduleEvent
								{
									EventDate = scheduleDate.UtcDateTime,
									Group = group,
									GroupId = schedule.GroupId.Value,
									StartAt = schedule.StartTime,
									EndAt = end,
									Status = groupResultModel.State == ResultState.Error
										? EventStatus.Conflict
										: groupResultModel.State == ResultState.Warning
											? EventStatus.Warning
											: EventStatus.OK,
									Warnings = groupResultModel.Messages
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
							var staff = await Factory.Models.Staffs.FindAsync(supervisor.Staff.Person!.Id, token: token);
							// A staff member who cannot be found only skips this supervisor; the
							// rest are still checked.
							if (staff == null) continue;

							var supervisorAvailability = await IsStaffFree(
								staffId: staff.Id,
								weekDays: [scheduleDate.DayOfWeek],
								excludeScheduleId: form.ExcludeScheduleId == 0 ? null : form.ExcludeScheduleId,
								excludeGroupId: form.ExcludeGroupId == 0 ? null : form.ExcludeGroupId,
								queryFilter: new SearchFilter
								{
									StartOn = scheduleDate,
									EndsOn = scheduleDate
								},
								token: token);

							// Staff results add a fourth mapping: Pending becomes
							// EventStatus.Pending.
							if (supervisorAvailability is ObjectResult supervisorResult && supervisorResult.Value is IResult supervisorResultModel)
							{
								var end = schedule.StartTime.Add(System.TimeSpan.FromMinutes(schedule.EndsIn.Minutes));

								yield return ((
									id: 0, attendantId: null, roleId: 1, accountId: null),
									new ScheduleEvent
									{
										EventDate = scheduleDate.UtcDateTime,
										Staff = staff,
										StaffId = staff.Id,
										StartAt = schedule.StartTime,
										EndAt = end,
										Status = supervisorResultModel.State == ResultState.Error
											? EventStatus.Conflict
											: supervisorResultModel.State == ResultState.Warning
												? EventStatus.Warning
												: supervisorResultModel.State == ResultState.Pending
													? EventStatus.Pending
													: EventStatus.OK,
										Warnings = supervisorResultModel.Messages
									});
							}
						}
					}

					// 4. Check Teacher Availability (for each teacher)
					if (schedule.Teachers != null)
					{
						foreach (var teacher in schedule.Teachers)
						{
							// The lookup uses the teacher's person id as the Staff key, the same
							// as for supervisors.
							var staff = await Factory.Models.Staffs.FindAsync(teacher.Staff.Person!.Id, token: token);
							if (staff == null) continue;

							var teacherAvailability = await IsStaffFree(
								staffId: staff.Id,
								weekDays: [scheduleDate.DayOfWeek],
								excludeScheduleId: form.ExcludeScheduleId == 0 ? null : form.ExcludeScheduleId,
								excludeGroupId: form.ExcludeGroupId == 0 ? null : form.ExcludeGroupId,
								queryFilter: new SearchFilter
								{
									StartOn = scheduleDate,
									EndsOn = scheduleDate
								},
								token: token);

							if (teacherAvailability is ObjectResult teacherResult && teacherResult.Value is IResult teacherResultModel)
							{
								var end = schedule.StartTime.Add(System.TimeSpan.FromMinutes(schedule.EndsIn.Minutes));

								yield return ((
									id: 0, attendantId: null, roleId: 2, accountId: null),
									new ScheduleEvent
									{
										EventDate = scheduleDate.UtcDateTime,
										Staff = staff,
										StaffId = staff.Id,
										DisciplineId = teacher.DisciplineId,
										Discipline = teacher.Discipline,
										StartAt = schedule.StartTime,
										EndAt = end,
										Status = teacherResultModel.State == ResultState.Error
											? EventStatus.Conflict
											: teacherResultModel.State == ResultState.Warning
												? EventStatus.Warning
												: teacherResultModel.State == ResultState.Pending
													? EventStatus.Pending
													: EventStatus.OK,
										Warnings = teacherResultModel.Messages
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
							var staff = await Factory.Models.Staffs.FindAsync(grader.Staff.Person!.Id, token: token);
							if (staff == null) continue;

							var graderAvailability = await IsStaffFree(
								staffId: staff.Id,
								weekDays: [scheduleDate.DayOfWeek],
								excludeScheduleId: form.ExcludeScheduleId == 0 ? null : form.ExcludeScheduleId,
								excludeGroupId: form.ExcludeGroupId == 0 ? null : form.ExcludeGroupId,
								queryFilter: new SearchFilter
								{
									StartOn = scheduleDate,
									EndsOn = scheduleDate
								},
								token: token);

							if (graderAvailability is ObjectResult graderResult && graderResult.Value is IResult graderResultModel)
							{
								var end = schedule.StartTime.Add(System.TimeSpan.FromMinutes(schedule.EndsIn.Minutes));

								yield return ((
									id: 0, attendantId: null, roleId: 3, accountId: null),
									new ScheduleEvent
									{
										EventDate = scheduleDate.UtcDateTime,
										Staff = staff,
										StaffId = staff.Id,
										DisciplineId = grader.DisciplineId,
										Discipline = grader.Discipline,
										StartAt = schedule.StartTime,
										EndAt = end,
										Status = graderResultModel.State == ResultState.Error
											? EventStatus.Conflict
											: graderResultModel.State == ResultState.Warning
												? EventStatus.Warning
												: graderResultModel.State == ResultState.Pending
													? EventStatus.Pending
													: EventStatus.OK,
										Warnings = graderResultModel.Messages
									});
							}
						}
					}

					// 6. Check Student Roster Availability (for each student)
					if (schedule.Rosters != null)
					{
						foreach (var student in schedule.Rosters)
						{
							// Students are checked through IsStaffFree with the found person's id.
							var person = await Academics.Schools.FindAsync(student.Id, token: token);
							if (person == null) continue;

							var studentAvailability = await IsStaffFree(
								staffId: person.Id,
								weekDays: [scheduleDate.DayOfWeek],
								excludeScheduleId: form.ExcludeScheduleId == 0 ? null : form.ExcludeScheduleId,
								excludeGroupId: form.ExcludeGroupId == 0 ? null : form.ExcludeGroupId,
								queryFilter: new SearchFilter
								{
									StartOn = scheduleDate,
									EndsOn = scheduleDate
								},
								token: token);

							if (studentAvailability is ObjectResult studentResult && studentResult.Value is IResult studentResultModel)
							{
								var end = schedule.StartTime.Add(System.TimeSpan.FromMinutes(schedule.EndsIn.Minutes));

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
										Student = person,
										StudentId = person.Id,
										DisciplineId = schedule.DisciplineId,
										Discipline = schedule.Discipline,
										StartAt = schedule.StartTime,
										EndAt = end,
										Status = studentResultModel.State == ResultState.Error
											? EventStatus.Conflict
											: studentResultModel.State == ResultState.Warning
												? EventStatus.Warning
												: studentResultModel.State == ResultState.Pending
													? EventStatus.Pending
													: EventStatus.OK,
										Warnings = studentResultModel.Messages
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
			CancellationToken token) =>
			await Execute(async token =>
			{
				// Simple live conflict check: does any other schedule occupy this room on the requested days?
				var query = Schedules
					.Where(e => e.RoomId == roomId
						&& e.Thrush == 0
						&& e.RRule != null // We only check recurring schedules in this preview
						&& e.RRule.ByDay.Select(c => c.DayOfWeek).Any(d => weekDays.Contains(d))
					)
					.AsQueryable();

				// A zero exclusion id from the form was already turned into null, so zero never
				// filters anything.
				if (excludeScheduleId.HasValue)
					query = query.Where(e => e.Id != excludeScheduleId.Value);

				if (excludeGroupId.HasValue)
					query = query.Where(e => e.GroupId != excludeGroupId.Value);

				// Any single matching schedule counts as a conflict. The result is reported with
				// an Info-level message.
				var conflict = await query.FirstOrDefaultAsync(token);

				if (conflict is not null)
				{
					var result = Result.Info(new Resource<SchedulingLocalizer>(x => x.RoomIsOccupied));

					Result messages = result;

					return new { Messages = messages };
				}

				// Room is free
				return new
				{
					Result = Result.Ok(new Resource<SchedulingLocalizer>(x => x.IsAvailable))
				};
			}, token);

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
			CancellationToken token) =>
			await Execute(async token =>
			{
				// Simple live conflict check: does any other schedule occupy any of these staff on the requested days?
				var query = Schedules
					.Where(e => e.Thrush == 0
						&& e.RRule != null // We only check recurring schedules in this preview
						&& e.RRule.ByDay.Select(c => c.DayOfWeek).Any(d => weekDays.Contains(d))
					)
					.AsQueryable();

				// The exclusions here work the same way as in IsRoomFree.
				if (excludeScheduleId.HasValue)
					query = query.Where(e => e.Id != excludeScheduleId.Value);

				if (excludeGroupId.HasValue)
					query = query.Where(e => e.GroupId != excludeGroupId.Value);

				// The first matching schedule is treated as the conflict.
				var conflict = await query.FirstOrDefaultAsync(token);

				if (conflict is not null)
				{
					var result = Result.Info(new Resource<SchedulingLocalizer>(x => x.RoomIsOccupied));

					Result messages = result;

					return new { Messages = messages };
				}

				// Staff is free
				return new
				{
					Result = Result.Ok(new Resource<SchedulingLocalizer>(x => x.IsAvailable))
				};
			}, token);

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
			CancellationToken token) =>
			await Execute(async token =>
			{
				// Simple live conflict check: does any other schedule occupy this group on the requested days?
				var query = Schedules
					.Where(e => e.GroupId == groupId
						&& e.Thrush == 0
						&& e.RRule != null // We only check recurring schedules in this preview
						&& e.RRule.ByDay.Select(c => c.DayOfWeek).Any(d => weekDays.Contains(d))
					)
					.AsQueryable();

				// When the excluded group equals groupId, the query can match nothing, so the
				// group always reads as free.
				if (excludeScheduleId.HasValue)
					query = query.Where(e => e.Id != excludeScheduleId.Value);

				if (excludeGroupId.HasValue)
					query = query.Where(e => e.GroupId != excludeGroupId.Value);

				var conflict = await query.FirstOrDefaultAsync(token);

				if (conflict is not null)
				{
					var result = Result.Info(new Resource<SchedulingLocalizer>(x => x.RoomIsOccupied));

					Result messages = result;

					return new { Messages = messages };
				}

				// Group is free
				return new
				{
					Result = Result.Ok(new Resource<SchedulingLocalizer>(x => x.IsAvailable))
				};
			}, token);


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
			// The campaign must belong to the organisation whose Identifier matches the filter. A
			// null identifier matches only organisations whose identifier is null.
			var campaigns = Academics.Campaigns
				.Include(e => e.Organization)
				.Where(e => e.Organization!.Identifier == queryFilter.OrganizationIdentifier)
				.AsQueryable();

			// Filter by Year (Campaign is annual)
			if (queryFilter.StartOn.HasValue && queryFilter.EndsOn.HasValue)
			{
				// This is a range-overlap test: a campaign qualifies if it starts on or before the
				// end of the filter and ends on or after its start. The filter is applied only
				// when both bounds are given; otherwise every campaign of the organisation is a
				// candidate.
				campaigns = campaigns.Where(e =>
					e.StartOn <= queryFilter.EndsOn && e.EndsOn >= queryFilter.StartOn);
			}

			// When several campaigns qualify, the one that starts latest wins, so only one
			// campaign's extended schedule is ever returned.
			var campaign = await campaigns
				.OrderByDescending(c => c.StartOn)
				.FirstOrDefaultAsync(token);

			// With no matching campaign the sequence is empty rather than an error.
			if (campaign is null) yield break;

			// Extract the extended schedule dates of the campaign
			foreach (var e in campaign.ExtendedSchedule)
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
		public async IAsyncEnumerable<ScheduleEvent> ByDaily(long ownerId, DateTimeOffset scheduleDate, EntityKind scheduleOwner, [EnumeratorCancellation] CancellationToken token)
		{
			var queryFilter = new QueryFilter()
				.WhereBetween(scheduleDate);

			switch (scheduleOwner)
			{
				// Undefined falls back to organisation scope.
				case EntityKind.Undefined or EntityKind.Organization:
					queryFilter.OrganizationId = ownerId;
					break;
				case EntityKind.Staff:
					queryFilter.StaffId = ownerId;
					break;
				case EntityKind.Person:
					queryFilter.StudentId = ownerId;
					break;
				case EntityKind.Account:
					queryFilter.AttendantId = ownerId;
					break;
				case EntityKind.Group:
					queryFilter.GroupId = ownerId;
					// Group, course and class scopes each clear the other two keys, so only one of
					// them narrows the query.
					queryFilter.CourseCode = null;
					queryFilter.Code = null;
					break;
				case EntityKind.Course:
					queryFilter.GroupId = null;
					queryFilter.CourseCode = ownerId;
					queryFilter.Code = null;
					break;
				// Classroom and Class share the Code key.
				case EntityKind.Classroom:
				case EntityKind.Class:
					queryFilter.GroupId = null;
					queryFilter.CourseCode = null;
					queryFilter.Code = ownerId;
					break;
			}

			await foreach (var @event in Events(queryFilter, token))
			{
				yield return @event;
			}
		}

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
			var staff = await Security.Accounts
				.Where(a => a.Id == accountId)
				.Select(a => a.Person!.ContractPersons
					.Where(e => !e.IsArchived)
					.Select(e => e.Staff)
					.Where(s => s != null)
					.FirstOrDefault()
				)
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
				.Where(e => e.Status != EnrollmentStatus.Undefined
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
				.Where(e => e.Status != EnrollmentStatus.Undefined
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
			var queryFilter = QueryFilter.Like(scheduleDate)
				.WhereBetween(scheduleDate);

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
			var queryFilter = QueryFilter.Like(scheduleDate)
				.OrderByDescending(c => c.StartOn);

			queryFilter.StaffId = staffId?.Value;
			// Only teacher-role events are requested for the staff member.
			queryFilter.RoleId = Roles.Teacher;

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
			Id? staffId;
			if ((staffId = queryFilter.StaffId) is not null)
			{
				// StaffId is cleared before EventsCore runs, so the organisation-wide pass below
				// is not narrowed to this staff member. That staff member's events come only from
				// EmptyMarkEvents.
				queryFilter.StaffId = null;
				/// Schedule scheduleDay for exam without specific questions 
				/// for computing absence or late for each teacher.
				await foreach (var schedule in EmptyMarkEvents(staffId, queryFilter, CancellationToken.None))
				{
					yield return schedule; // of exam schedule of the staff
				}
			}

			// If no organisation has this identifier, only the staff events above, if any, are
			// yielded.
			var orgIds = await Organizations
				.Where(o => o.Identifier == queryFilter.OrganizationIdentifier)
				.Select(o => o.Id)
				.ToArrayAsync(token);

			foreach (var orgId in orgIds)
			{
				// Each matching organisation is streamed in turn, so the same identifier spread
				// across several organisations yields their events one after another.
				// CancellationToken.None is passed on here, so the caller's token does not stop
				// these inner queries.
				await foreach (var schedule in EventsCore(orgId, queryFilter, CancellationToken.None))
				{
					yield return schedule;
				}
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

			// All three assign flags are cleared here whatever the write check above decided. Only
			// Action still reflects isWriter.
			@event.CanAssignSupervisor = false;
			@event.CanAssignGrader = false;
			@event.CanAssignTeacher = false;
			@event.Action = isWriter ? EntityAction.Update : EntityAction.Undefined;

			return @event;
		}
	}
}
