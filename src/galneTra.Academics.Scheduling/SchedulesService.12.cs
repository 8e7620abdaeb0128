/*
 * Checks whether a booking is free. One overload reports whether an account has no absence
 * recorded for a schedule on a given day. The other two test whether a room or a staff member is
 * free across a date range, limited to chosen weekdays. Both range checks follow the same path:
 * they turn the filter into whole days and load candidate schedules through BetweenAsync. They
 * then expand the range into matching days and test each day against every schedule's recurrence
 * rule. The result is Ok, or an error built from the first clashing schedule.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.Calendar;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Platform.API;
using galneTra.Platform.Models.Security;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels;
using galneTra.Security.Standard;
using galneTra.Data.Standard.Extensions;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.Academics.Scheduling
{
	public partial class SchedulesService
		: BaseAPI<Schedule, SchedulesService>
	{
		/// <summary>
		/// Verifica se não existe falta registada para a conta no horário e data informados
		/// </summary>
		public async Task<bool> IsAvailableForRoom(long? accountId, long? scheduleId, DateTimeOffset? date, CancellationToken token)
		{
			ArgumentNullException.ThrowIfNull(accountId, nameof(accountId));
			ArgumentNullException.ThrowIfNull(scheduleId, nameof(scheduleId));
			ArgumentNullException.ThrowIfNull(date, nameof(date));
			// Only the calendar date is kept, so a record matches only when EventDate equals
			// midnight of that day.
			var dateTime = date.Value.Date;

			var assigned = await _repository.Of<Assiduity>()
				.AnyAsync(e => e.AccountId == accountId &&
							e.ScheduleId == scheduleId &&
							e.EventDate == dateTime &&
							!e.IsPresent,
							token);

			// An account counts as available when it has a presence record or no record at all;
			// only a record with IsPresent false blocks it.
			return !assigned;
		}

		/// <summary>
		/// Verifica a disponibilidade de uma sala em um intervalo de dias e horário informados
		/// </summary>
		public async Task<IActionResult> IsAvailableForRoom(long roomId, long? excludeScheduleId, long? excludeGroupId, DayOfWeek[] weekDays, SearchFilter queryFilter, CancellationToken token)
		{
			queryFilter.Normalize(true);
			// The range is widened to whole days, from midnight at the start to the end of the
			// last day.
			queryFilter.StartOn = queryFilter.StartOn.GetValueOrDefault().Date;
			queryFilter.EndsOn = queryFilter.EndsOn.GetValueOrDefault().Date.EndOfDay();
			// For a single-day range the weekday filter is replaced by that day's weekday. For
			// example, a Wednesday-only range is checked even if weekDays held only Monday.
			if (queryFilter.StartOn.GetValueOrDefault().Date == queryFilter.EndsOn.GetValueOrDefault().Date)
				weekDays = [queryFilter.StartOn.GetValueOrDefault().DayOfWeek];

			// The query drops the schedule being edited and keeps only schedules whose discipline
			// has a live course in a live group other than excludeGroupId.
			var queryable = _repository.Of<Schedule>()
				.WithTracking()
				.Include(e => e.Room)
				.Include(e => e.Discipline)
				.ThenInclude(e => e.Courses)
				.ThenInclude(e => e.Group)
				.Where(e => e.RoomId == roomId && e.Id != excludeScheduleId &&
							e.Discipline!.Courses!.Any(d => d.DeletedOn == null &&
														d.Group!.DeletedOn == null &&
														d.GroupId != excludeGroupId));

			var schedules = await queryable.BetweenAsync(queryFilter, token);
			// Only the days in the range whose weekday is in weekDays are checked; if none match,
			// All below is true and the room is reported free.
			var days = queryFilter.StartOn.EachDay(queryFilter.EndsOn)
				.Where(d => weekDays.Contains(d.DayOfWeek)).ToList();
			// A schedule clashes on a day when its start date is on or before the day, ExpiresIn
			// is on or after it, and it is either indeterminate or ExpiresOn is on or after it.
			// The weekday must also match, except when only one day is checked; then any active
			// schedule clashes.
			if (days.All(day =>
			{
				return !schedules.Any(s =>
										(s.RRule.Weekday == day.DayOfWeek ||
										days.Count() == 1) &&
										s.RRule.StartOn.GetValueOrDefault().Date <= day &&
										s.RRule.ExpiresIn >= day &&
										(s.RRule.Indeterminate ||
										s.RRule.ExpiresOn >= day));
			}))
				return Ok;

			// The first day in the range that has a clash supplies the booking to report.
			var schedule = days.Select(day =>
				days.Count() == 1 ? schedules.FirstOrDefault(s => s.RRule.StartOn.GetValueOrDefault().Date <= day &&
					s.RRule.ExpiresIn >= day &&
					(s.RRule.Indeterminate ||
					s.RRule.ExpiresOn >= day)) :
					schedules.FirstOrDefault(s => s.RRule.Weekday == day.DayOfWeek &&
					s.RRule.StartOn.GetValueOrDefault().Date <= day &&
					s.RRule.ExpiresIn >= day &&
					(s.RRule.Indeterminate ||
					s.RRule.ExpiresOn >= day))
			).FirstOrDefault(s => s != null);

			// The group shown in the message comes from the first loaded course of the discipline.
			return Error(R.Room_is_busy,
						string.Format(R._0__is_used_by__1__from__2__to__3_, schedule?.Room?.Name, schedule?.Discipline?.Courses?.FirstOrDefault()?.Group?.Name, schedule?.RRule.StartOn.GetValueOrDefault().TimeOfDay.AsTime(), schedule?.RRule.EndsAt.AsTime()));
		}

		/// <summary>
		/// Verifica a disponibilidade de um docente em um intervalo de dias e horário informados
		/// </summary>
		public async Task<IActionResult> IsAvailableForStaff(long staffId, long? excludeScheduleId, long? excludeGroupId, DayOfWeek[] weekDays, SearchFilter queryFilter, CancellationToken token)
		{
			queryFilter.Normalize(true);
			// StartOn and EndsOn are read with .Value here, so they must hold values after
			// Normalize or this throws.
			queryFilter.StartOn = queryFilter.StartOn!.Value.Date;
			queryFilter.EndsOn = queryFilter.EndsOn!.Value.Date.EndOfDay();
			if (queryFilter.StartOn.Value.Date == queryFilter.EndsOn.Value.Date)
				weekDays = [queryFilter.StartOn.Value.DayOfWeek];

			// A staff member matches as either the main or the fill-in teacher, and group
			// exclusion is left to the in-memory checks.
			var queryable = _repository.Of<Schedule>()
				.WithTracking()
				.Include(e => e.Room)
				.Include(e => e.Discipline)
				.Include(e => e.Staff)
				.Include(e => e.FillInStaff)
				.Include(e => e.Discipline)
				.ThenInclude(e => e.Courses)
				.ThenInclude(e => e.Group)
				.Where(e => (e.StaffId == staffId || e.FillInStaffId == staffId) && (e.Id != excludeScheduleId));

			var schedules = await queryable.BetweenAsync(queryFilter, token);
			var days = queryFilter.StartOn.EachDay(queryFilter.EndsOn)
				.Where(d => weekDays.Contains(d.DayOfWeek)).ToList();
			// A schedule is also skipped when its first live course in a live group has the
			// excluded GroupId. If it has no such course, the comparison yields null, which
			// differs from a set excludeGroupId, so it still clashes. With excludeGroupId 7, group
			// 7 is ignored and group 9 clashes.
			if (days.All(day =>
			{
				return !schedules.Any(s =>
										(s.RRule.Weekday == day.DayOfWeek ||
										days.Count() == 1) &&
										s.RRule.StartOn.GetValueOrDefault().Date <= day &&
										s.RRule.ExpiresIn >= day &&
										(s.RRule.Indeterminate ||
										s.RRule.ExpiresOn >= day)
										&& s.Discipline?.Courses?
										.FirstOrDefault(d => d.DeletedOn == null && d.Group?.DeletedOn == null)?
										.GroupId != excludeGroupId
									);
			}))
				return Ok;

			// This repeats the clash rule so the first clashing schedule can supply the message
			// details.
			var schedule = days.Select(day =>
				days.Count() == 1 ? schedules.FirstOrDefault(s =>
					s.RRule.StartOn.GetValueOrDefault().Date <= day &&
					s.RRule.ExpiresIn >= day &&
					(s.RRule.Indeterminate ||
					s.RRule.ExpiresOn >= day) &&
					s.Discipline?.Courses?.FirstOrDefault(d =>
						d.DeletedOn == null && d.Group?.DeletedOn == null)?.GroupId != excludeGroupId
					) :
					schedules.FirstOrDefault(s =>
					s.RRule.Weekday == day.DayOfWeek &&
					s.RRule.StartOn.GetValueOrDefault().Date <= day &&
					s.RRule.ExpiresIn >= day &&
					(s.RRule.Indeterminate ||
					s.RRule.ExpiresOn >= day)
					&& s.Discipline?.Courses?.FirstOrDefault(d => d.DeletedOn == null && d.Group?.DeletedOn == null)?.GroupId != excludeGroupId
				)
			).FirstOrDefault(s => s != null);

			// The staff name is taken through GetStaffName with the requested staffId; the time
			// fields come from the schedule's recurrence rule.
			return Error(R._Staff_is_busy,
						string.Format(R._0__is_used_by__1__from__2__to__3_, schedule?.GetStaffName(staffId), schedule?.Discipline?.Courses?.FirstOrDefault()?.Group?.Name, schedule?.RRule.StartOn.GetValueOrDefault().TimeOfDay.AsTime(), schedule?.RRule.EndsAt.AsTime()));
		}

	}
}
