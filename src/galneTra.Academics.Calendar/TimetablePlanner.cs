using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Dates;

namespace galneTra.Academics.Calendar;

public class TimetablePlanner
{
	private readonly HashSet<(DateTimeOffset StartAt, DateTimeOffset EndsAt)> _breakDates;
	private readonly HashSet<TimeSlot> _breakTimes;
	private readonly HashSet<Discipline> _disciplines;
	private readonly TimeSpan _maxSessionDuration;
	private readonly HashSet<Room> _rooms;
	private readonly HashSet<Teacher> _teachers;
	private readonly TimeSpan _timeBetweenSlots;
	private TimeOnly _endOfDay;
	private DateTimeOffset _endsOn;
	private Func<TimeSlot, Task<bool>> _isRoomFreeFunc;
	private Func<TimeSlot, Task<bool>> _isSlotFreeFunc;
	private Func<TimeSlot, Task<bool>> _isTeacherFreeFunc;
	private TimeOnly _startOfAfternoon;
	private TimeOnly _startOfDay;
	private TimeOnly _startOfEvening;
	private DateTimeOffset _startOn;
	private HashSet<DayOfWeek> _weekdays;

	public TimetablePlanner() : base()
	{
		_breakDates = [];
		// Default blocked times are 12:00–14:00 and 0:00–6:00 on every day.
		_breakTimes =
		[
			new TimeSlot(null, null, default, new TimeOnly(12, 0), new TimeOnly(14, 0)), new TimeSlot(null, null, default, new TimeOnly(0, 0), new TimeOnly(6, 0)),
		];
		_disciplines = [];
		_maxSessionDuration = TimeSpan.FromHours(4);
		_rooms = [];
		_teachers = [];
		_timeBetweenSlots = TimeSpan.Zero;
		_endOfDay = new TimeOnly(18, 0);
		// The default range runs from today to seven days later, taken from the UTC date.
		_endsOn = DateTimeOffset.UtcNow.Date.AddDays(7);
		_isRoomFreeFunc = (_) => Task.FromResult(true);
		_isSlotFreeFunc = (_) => Task.FromResult(true);
		_isTeacherFreeFunc = (_) => Task.FromResult(true);
		_startOfAfternoon = new TimeOnly(14, 0);
		_startOfDay = new TimeOnly(8, 0);
		_startOfEvening = new TimeOnly(18, 0);
		_startOn = DateTimeOffset.UtcNow.Date;
		_weekdays = [DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday];
	}

	/// <summary>
	/// Builds the schedule plan.
	/// </summary>
	/// <returns>An async enumerable of scheduled slots.</returns>
	public async IAsyncEnumerable<(
		long DisciplineId,
		long? TeacherId,
		long ActivityId,
		long? RoomId,
		DateTimeOffset Date,
		TimeOnly StartAt,
		TimeOnly EndsAt
	)> Build()
	{
		var occupiedSlots = new Dictionary<DateTimeOffset, HashSet<TimeSlot>>();
		var totalAllocatedTimes = new Dictionary<long, Dictionary<long, Dictionary<int, Dictionary<DateTimeOffset, TimeSpan>>>>();

		void AddToScheduledSlots(
			(Discipline, long? TeacherId, long? RoomId, DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt) entry)
		{
			if (!occupiedSlots.ContainsKey(entry.Date))
				occupiedSlots.Add(entry.Date, new HashSet<TimeSlot>());

			// The stored slot starts after the gap, so the gap is not marked as occupied. The
			// caller passes the start minus the gap, which nets back to the real start. For
			// example, a 10:00–12:00 session with a 15 min gap is passed as 9:45 and stored as
			// 10:00–12:00.
			var endsAt = entry.StartAt.Add(entry.Item1.Options.TimeBetweenSlots ?? _timeBetweenSlots);
			occupiedSlots[entry.Date].Add(new TimeSlot(entry.TeacherId, entry.RoomId, entry.Date, endsAt, entry.EndsAt));
			// Time is tracked per discipline, activity and week, and keyed by calendar day inside
			// that week.
			var dic = GetDicFor(entry.Item1.Id, entry.Item1.ActivityId, entry.Date);
			if (dic.TryGetValue(entry.Date, out var time))
			{
				// Only the session's own length is added (EndsAt minus the shifted start); the gap
				// is not counted.
				time += entry.EndsAt - endsAt;
				dic[entry.Date] = time;
			}
			else
				dic[entry.Date] = entry.EndsAt - endsAt;
		}

		// This checks whether one more full session would push the week past its cap. It does not
		// check the time already used.
		bool ExceedsMaxNumberOfHourPerWeek(Discipline discipline, DateTimeOffset currentDate)
		{
			var dic = GetDicFor(discipline.Id, discipline.ActivityId, currentDate);
			// One gap is counted per recorded day. For example, two days of 4h each with a 15 min
			// gap give 8h30.
			var recordedTime = dic.Values.Sum(
				e => e + (discipline.Options.TimeBetweenSlots ?? _timeBetweenSlots)
			);
			// MaxSessionDuration is nullable, so when it is unset the planner's default session
			// length is used.
			var total = recordedTime + (discipline.Options.MaxSessionDuration ?? _maxSessionDuration);
			return total > discipline.Options.MaxNumberOfHourPerWeek;
		}

		// The weekly check is only reached once time exists for this date.
		bool ExceedsMaxNumberOfHourPerDay(Discipline discipline, DateTimeOffset currentDate)
		{
			var dic = GetDicFor(discipline.Id, discipline.ActivityId, currentDate);
			if (dic.TryGetValue(currentDate, out var time))
			{
				var total = time + (discipline.Options.MaxSessionDuration ?? _maxSessionDuration);
				return total > discipline.Options.MaxNumberOfHourPerDay || ExceedsMaxNumberOfHourPerWeek(discipline, currentDate);
			}

			// With nothing booked yet today, the day is only refused when a single session alone
			// exceeds the daily cap.
			return discipline.Options.MaxSessionDuration > discipline.Options.MaxNumberOfHourPerDay;
		}

		// Helper to retrieve or create a nested dictionary for tracking allocated course durations per week
		Dictionary<DateTimeOffset, TimeSpan> GetDicFor(long disciplineId, long activityId, DateTimeOffset currentDate)
		{
			// Retrieve or initialize the nested dictionary for the specific course ID
			if (!totalAllocatedTimes.TryGetValue(disciplineId, out var courseDict))
			{
				courseDict = [];
				totalAllocatedTimes.Add(disciplineId, courseDict);
			}

			// Retrieve or initialize the dictionary of activities for the course
			if (!totalAllocatedTimes.TryGetValue(disciplineId, out var collectionTimesDict))
			{
				collectionTimesDict = [];
				totalAllocatedTimes.Add(disciplineId, collectionTimesDict);
			}

			if (!collectionTimesDict.TryGetValue(activityId, out var weekDict))
			{
				weekDict = [];
				collectionTimesDict.Add(activityId, weekDict);
			}

			// Weeks are bucketed by the WeekNumber extension, so days from different years with
			// the same week number share a bucket.
			var week = currentDate.WeekNumber();

			// Retrieve or initialize the dictionary for totals within the specific week
			if (!weekDict.TryGetValue(week, out var journalWorkloadDict))
			{
				journalWorkloadDict = [];
				weekDict.Add(week, journalWorkloadDict);
			}

			return journalWorkloadDict;
		}

		// Lower Priority values are planned first and claim rooms and times before the others.
		// Ties are broken by time preference, then by longer sessions first.
		var workedDisciplines = _disciplines
			.OrderBy(e => e.Options.Priority).ThenBy(e => e.Options.TimePreference).ThenByDescending(e => e.Options.MaxSessionDuration);
		foreach (var discipline in workedDisciplines)
		{
			// Only rooms that host this discipline's activity are candidates, tried in priority
			// order.
			var rooms = _rooms
				.Where(room => room.RoomActivities.Contains(discipline.ActivityId))
				.OrderBy(e => e.Options.Priority)
				.ToList();

			// Only teachers that list this discipline are used, and each one schedules it
			// independently over the whole range.
			var workedTeachers = _teachers
				.Where(t => t.TeacherDisciplines.Contains(discipline.Id))
				.OrderBy(e => e.Options.Priority).ThenBy(e => e.Options.TimePreference);
			foreach (var teacher in workedTeachers)
			{
				// Each teacher restarts from the first date. occupiedSlots is shared across all
				// teachers and disciplines, so earlier bookings block later ones.
				var currentDate = _startOn;

				async Task<TimeSlot?> GetCandidateSlotAsync(TimeOnly startAt, TimeOnly endsAt)
				{
					// First, the requested range is tried in every room. Only if none fits is the
					// day scanned from its start.
					foreach (var room in rooms)
					{
						var isTaken = occupiedSlots[currentDate].Any(
							slot => slot.RoomId == room.Id && IsBetween(slot, startAt, endsAt));
						if (!isTaken && await _isRoomFreeFunc.Invoke(new TimeSlot(null, room.Id, currentDate, startAt, endsAt)) &&
							await IsSlotFreeAsync(room.Id, startAt, endsAt))
						{
							return new TimeSlot(teacher.Id, room.Id, currentDate, startAt, endsAt);
						}
					}

					var duration = endsAt - startAt;
					// The fallback keeps the requested duration and slides it along the day.
					var nextSlotStartAt = _startOfDay;
					while (nextSlotStartAt < _endOfDay)
					{
						var slotStartAt = nextSlotStartAt;
						var slotEndsAt = nextSlotStartAt.Add(duration);
						if (slotEndsAt > _endOfDay)
							break;
						foreach (var room in rooms)
						{
							var isTaken = occupiedSlots[currentDate].Any(
								slot => slot.RoomId == room.Id && IsBetween(slot, slotStartAt, slotEndsAt));
							if (!isTaken && await _isRoomFreeFunc.Invoke(new TimeSlot(null, room.Id, currentDate, slotStartAt, slotEndsAt)) &&
								await IsSlotFreeAsync(room.Id, slotStartAt, slotEndsAt))
							{
								return new TimeSlot(teacher.Id, room.Id, currentDate, slotStartAt, slotEndsAt);
							}
						}

						// This is the latest booked end at or before the window's end.
						var lastOccupiedSlot = occupiedSlots[currentDate]
							.Select(slot => slot.EndsAt)
							.Where(e => e <= slotEndsAt)
							.OrderByDescending(e => e)
							.FirstOrDefault();
						// When that end lies past the current start, the scan jumps there.
						// Otherwise it moves by one duration. For example, a 2h window at 8:00
						// with a booking ending at 9:00 moves to 9:00; with no booking it moves to
						// 10:00.
						nextSlotStartAt = lastOccupiedSlot > nextSlotStartAt ? lastOccupiedSlot : slotEndsAt;
					}

					return null;
				}

				async Task<bool> IsSlotFreeAsync(long roomId, TimeOnly slotStartAt, TimeOnly slotEndsAt)
				{
					// Any session already on this date blocks the range, whatever its room or
					// teacher. So do break times, and any break date range that contains the day.
					var isFree = !occupiedSlots[currentDate].Any(slot => IsBetween(slot, slotStartAt, slotEndsAt)) &&
						!_breakTimes.Any(slot => IsBetween(slot, slotStartAt, slotEndsAt)) &&
						!_breakDates.Any((date) => date.StartAt <= currentDate && currentDate <= date.EndsAt);
					// External checks run only after the local checks pass, teacher first, then
					// the combined slot check.
					if (isFree)
						isFree = await _isTeacherFreeFunc.Invoke(new TimeSlot(teacher.Id, null, currentDate, slotStartAt, slotEndsAt));
					if (isFree)
						isFree = await _isSlotFreeFunc.Invoke(new TimeSlot(teacher.Id, roomId, currentDate, slotStartAt, slotEndsAt));
					return isFree;
				}

				// The end date is inclusive.
				while (currentDate <= _endsOn)
				{
					void CreateNextDay()
					{
						currentDate = currentDate.AddDays(1);
					}

					// A day is planned only when the planner, the discipline and the teacher all
					// allow that weekday.
					if (!_weekdays.Contains(currentDate.DayOfWeek) ||
						!discipline.Options.Weekdays.Contains(currentDate.DayOfWeek) ||
						!teacher.Options.Weekdays.Contains(currentDate.DayOfWeek))
					{
						CreateNextDay();
						continue;
					}

					// When the week is full, the planner skips straight to the next week rather
					// than testing each remaining day.
					if (ExceedsMaxNumberOfHourPerWeek(discipline, currentDate))
					{
						currentDate = currentDate.StartOfNextWeek();
						continue;
					}

					// The nested helpers index occupiedSlots[currentDate] directly, so the entry
					// must exist first.
					if (!occupiedSlots.ContainsKey(currentDate))
						occupiedSlots.Add(currentDate, []);

					(
						long DisciplineId,
						long? TeacherId,
						long ActivityId,
						long? RoomId,
						DateTimeOffset Date,
						TimeOnly StartAt,
						TimeOnly EndsAt) candidateSlot = default;
					// The discipline's preference wins. Without one, the teacher's preference is
					// used, and if neither is set the day starts in the morning.
					var startTime = discipline.Options.TimePreference switch
					{
						TimePreference.Morning => _startOfDay,
						TimePreference.Afternoon => _startOfAfternoon,
						TimePreference.Evening => _startOfEvening,
						_ => teacher.Options.TimePreference switch
						{
							TimePreference.Afternoon => _startOfAfternoon,
							TimePreference.Evening => _startOfEvening,
							_ => _startOfDay,
						},
					};
					TimeOnly nextStartTime = startTime;
					// Sessions keep being added to the day until the daily cap, or the weekly cap
					// reached through it, says no more fits.
					while (ExceedsMaxNumberOfHourPerDay(discipline, currentDate) is false)
					{
						var lastOccupiedSlot = occupiedSlots[currentDate]
							.Select(slot => slot.EndsAt)
							.Where(e => e <= nextStartTime)
							.OrderByDescending(e => e)
							.FirstOrDefault();
						// When a booking ends at or before the next start and after the current
						// start, that booking's end becomes the new start.
						startTime = lastOccupiedSlot > startTime ? lastOccupiedSlot : startTime;
						// The session length is the smaller of the discipline's and the teacher's
						// limits, each falling back to the planner's default of 4h. The PlanOption
						// getter has already clamped each limit by the day, week and total caps.
						var sessionEndsAt = startTime.Add(new TimeSpan(Math.Min((discipline.Options.MaxSessionDuration ?? _maxSessionDuration).Ticks, (teacher.Options.MaxSessionDuration ?? _maxSessionDuration).Ticks)));
						nextStartTime = sessionEndsAt;
						// A session is never scheduled past the end of the day.
						if (sessionEndsAt > _endOfDay)
							break;
						var foundSlot = await GetCandidateSlotAsync(startTime, sessionEndsAt);
						if (foundSlot is null)
							break;
						// The search may return a different time than the one asked for, so the
						// found range replaces the local bounds.
						startTime = foundSlot.StartAt;
						sessionEndsAt = foundSlot.EndsAt;
						AddToScheduledSlots((discipline, teacher.Id, foundSlot.RoomId, currentDate, foundSlot.StartAt.Add(-(discipline.Options.TimeBetweenSlots ?? _timeBetweenSlots)), foundSlot.EndsAt));

						// A new session merges into the pending one when it is in the same room
						// and the ends line up. With a zero gap, 8:00–12:00 and 12:00–16:00 in one
						// room become a single 8:00–16:00 entry.
						if (candidateSlot != default &&
							(candidateSlot.RoomId == foundSlot.RoomId && candidateSlot.EndsAt == foundSlot.StartAt.Add(discipline.Options.TimeBetweenSlots ?? _timeBetweenSlots)))
						{
							candidateSlot = (candidateSlot.DisciplineId, candidateSlot.TeacherId, candidateSlot.ActivityId, candidateSlot.RoomId, candidateSlot.Date, candidateSlot.StartAt, sessionEndsAt);
							continue;
						}

						// The pending session is emitted before a non-adjacent one replaces it.
						if (candidateSlot != default)
							yield return candidateSlot;

						candidateSlot = (
							discipline.Id,
							teacher.Id,
							discipline.ActivityId,
							foundSlot.RoomId,
							currentDate,
							startTime,
							sessionEndsAt);
					}

					// This flushes the last pending session of the day. Only one is held at a
					// time.
					if (candidateSlot != default)
						yield return candidateSlot;

					CreateNextDay();
				}
			}
		}
	}

	/// <summary>
	/// Sets is free func.
	/// </summary>
	/// <param name="isSlotFreeFunc"></param>
	/// <returns>A timetable planner</returns>
	public TimetablePlanner IsSlotFree(Func<(DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt), Task<bool>> isSlotFreeFunc)
	{
		ArgumentNullException.ThrowIfNull(isSlotFreeFunc, nameof(isSlotFreeFunc));
		// This adapts the internal TimeSlot to the public tuple. The same wrapping is used by the
		// two setters below.
		_isSlotFreeFunc = (slot) => isSlotFreeFunc((slot.Date, slot.StartAt, slot.EndsAt));
		return this;
	}

	/// <summary>
	/// Sets is free func.
	/// </summary>
	/// <param name="isRoomFreeFunc"></param>
	/// <returns>A timetable planner</returns>
	public TimetablePlanner IsRoomFree(Func<(long? RoomId, DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt), Task<bool>> isRoomFreeFunc)
	{
		ArgumentNullException.ThrowIfNull(isRoomFreeFunc, nameof(isRoomFreeFunc));
		_isRoomFreeFunc = (slot) => isRoomFreeFunc((slot.RoomId, slot.Date, slot.StartAt, slot.EndsAt));
		return this;
	}

	/// <summary>
	/// Sets is free func.
	/// </summary>
	/// <param name="isTeacherFreeFunc"></param>
	/// <returns>A timetable planner</returns>
	public TimetablePlanner IsTeacherFree(Func<(long? TeacherId, DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt), Task<bool>> isTeacherFreeFunc)
	{
		ArgumentNullException.ThrowIfNull(isTeacherFreeFunc, nameof(isTeacherFreeFunc));
		_isTeacherFreeFunc = (slot) => isTeacherFreeFunc((slot.TeacherId, slot.Date, slot.StartAt, slot.EndsAt));
		return this;
	}

	/// <summary>
	/// Sets starofafternoon.
	/// </summary>
	/// <param name="startOfAfternoon"></param>
	/// <returns>A timetable planner</returns>
	public TimetablePlanner StartOfAfternoon(TimeOnly startOfAfternoon)
	{
		_startOfAfternoon = startOfAfternoon;
		return this;
	}

	/// <summary>
	/// Sets startofevening.
	/// </summary>
	/// <param name="startOfEvening"></param>
	/// <returns>A timetable planner</returns>
	public TimetablePlanner StartOfEvening(TimeOnly startOfEvening)
	{
		_startOfEvening = startOfEvening;
		return this;
	}

	/// <summary>
	/// Specifies the start and end dates for the timetable planner.
	/// </summary>
	/// <param name="startOn"></param>
	/// <param name="endsOn"></param>
	public TimetablePlanner During(DateTimeOffset? startOn, DateTimeOffset? endsOn)
	{
		// Both dates are moved to the start of their day. A null keeps the current value.
		_startOn = startOn.StartOfDay() ?? _startOn;
		_endsOn = endsOn.StartOfDay() ?? _endsOn;

		// A reversed range is swapped rather than rejected.
		if (_endsOn < _startOn)
			(_startOn, _endsOn) = (_endsOn, _startOn);

		return this;
	}

	/// <summary>
	/// Sets start time of day.
	/// </summary>
	/// <param name="startOfDay">
	/// The start hour of the day
	/// </param>
	/// <returns></returns>
	public TimetablePlanner StartOfDay(TimeOnly startOfDay)
	{
		_startOfDay = startOfDay;
		return this;
	}

	/// <summary>
	/// Sets the end time of day.
	/// </summary>
	/// <param name="endOfDay"></param>
	/// <returns></returns>
	public TimetablePlanner EndOfDay(TimeOnly endOfDay)
	{
		_endOfDay = endOfDay;
		return this;
	}

	/// <summary>
	/// Sets list of break times.
	/// </summary>
	/// <param name="deadSlots">A sequence of tuples of time ranges</param>
	public TimetablePlanner BreakTimes(params (TimeOnly StartAt, TimeOnly EndsAt)[] deadSlots)
	{
		// New ranges are added to the default break times; they do not replace them.
		foreach (var (startAt, endsAt) in deadSlots)
			_breakTimes.Add(new TimeSlot(null, null, default, startAt, endsAt));
		return this;
	}

	/// <summary>
	/// Sets list of break dates.
	/// </summary>
	/// <param name="deadSlots">A sequence of tuples of date ranges</param>
	public TimetablePlanner BreakDates(params (DateTimeOffset StartAt, DateTimeOffset EndsAt)[] deadSlots)
	{
		foreach (var (startAt, endsAt) in deadSlots)
			_breakDates.Add((startAt, endsAt));
		return this;
	}

	/// <summary>
	/// Sets the weekdays.
	/// </summary>
	/// <param name="weekdays">The days of the week to plan on</param>
	/// <returns>A timetable planner</returns>
	public TimetablePlanner Weekdays(params DayOfWeek[] weekdays)
	{
		// This replaces the default Monday to Friday set. An empty call leaves no plannable day.
		_weekdays = [.. weekdays];
		return this;
	}

	/// <summary>
	/// Sets list of teachers.
	/// </summary>
	/// <param name="items">
	/// A sequence of tuple containing teacherid, list of teacherdisciplines and planoption action
	/// </param>
	public TimetablePlanner AddTeacher(params (long Id, long[] TeacherDisciplines, Action<PlanOption> Action)[] items)
	{
		foreach (var (id, teacherDisciplines, options) in items)
		{
			var option = new PlanOption();
			// A null action leaves the PlanOption defaults in place.
			options?.Invoke(option);
			_teachers.Add(new Teacher(id, teacherDisciplines, option));
		}

		return this;
	}

	/// <summary>
	/// Sets list of disciplines.
	/// </summary>
	/// <param name="items">
	/// A sequence of tuple containing disciplineid, activityid and planoption action
	/// </param>
	public TimetablePlanner AddDiscipline(params (long Id, long ActivityId, Action<PlanOption> Action)[] items)
	{
		foreach (var (id, activityId, options) in items)
		{
			var option = new PlanOption();
			options?.Invoke(option);
			_disciplines.Add(new Discipline(id, activityId, option));
		}

		return this;
	}

	/// <summary>
	/// Sets list of rooms.
	/// </summary>
	/// <param name="items">
	/// A sequence of tuple containing roomid, list of roomactivities and planoption action
	/// </param>
	public TimetablePlanner AddRoom(params (long Id, long[] RoomActivities, Action<PlanOption> Action)[] items)
	{
		foreach (var (id, roomActivities, options) in items)
		{
			var option = new PlanOption();
			options?.Invoke(option);
			_rooms.Add(new Room(id, roomActivities, option));
		}

		return this;
	}

	/// <summary>
	/// Checks if a time range overlaps with any blocked time slots inside a set day.
	/// </summary>
	/// <param name="slot"></param>
	/// <param name="startAt"></param>
	/// <param name="endsAt"></param>
	/// <returns>True if the range is blocked; otherwise, false</returns>
	private bool IsBetween(TimeSlot slot, TimeOnly startAt, TimeOnly endsAt)
	{
		// Ranges are treated as half-open, so touching ranges do not overlap. For example,
		// 10:00–12:00 against a 12:00–14:00 slot is false.
		return
			(startAt < slot.StartAt && slot.EndsAt <= endsAt)
			|| (slot.StartAt <= startAt && startAt < slot.EndsAt)
			|| (slot.StartAt < endsAt && endsAt <= slot.EndsAt);
	}

	private record Teacher(long Id, long[] TeacherDisciplines, PlanOption Options);

	private record Discipline(long Id, long ActivityId, PlanOption Options);

	private record Room(long Id, long[] RoomActivities, PlanOption Options);

	private record TimeSlot(long? TeacherId, long? RoomId, DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt);

	/// <summary>
	/// Represents options for planning a course, including scheduling preferences.
	/// </summary>
	/// <remarks>Use the properties of this class to specify scheduling details for a course, such as weekdays,
	/// break times, priority, time preferences, and session duration limits. These options are typically used by
	/// scheduling systems to generate optimized course plans based on the provided preferences.</remarks>
	public record PlanOption()
	{
		private TimeSpan? _maxSessionDuration;

		/// <summary>
		/// Gets or sets the weekdays.
		/// </summary>
		public HashSet<DayOfWeek> Weekdays { get; set; } =
		[
			DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday
		];

		/// <summary>
		/// Gets or sets the timebetweenslots.
		/// </summary>
		public TimeSpan? TimeBetweenSlots { get; set; } = TimeSpan.Zero;

		/// <summary>
		/// Gets or sets the priority.
		/// </summary>
		public int Priority { get; set; } = 1;

		/// <summary>
		/// Gets or sets the timepreference.
		/// </summary>
		public TimePreference TimePreference { get; set; }

		/// <summary>
		/// Gets or sets the maxnumberofhourperday.
		/// </summary>
		public TimeSpan MaxNumberOfHourPerDay { get; set; } = TimeSpan.FromHours(8);

		/// <summary>
		/// Gets or sets the maxnumberofhourperweek.
		/// </summary>
		public TimeSpan MaxNumberOfHourPerWeek { get; set; } = TimeSpan.FromHours(40);

		/// <summary>
		/// Gets or sets the totalnumberofhour.
		/// </summary>
		public TimeSpan? TotalNumberOfHour { get; set; }

		/// <summary>
		/// Gets or sets the maxsessionduration.
		/// </summary>
		public TimeSpan? MaxSessionDuration
		{
			get
			{
				// Unset stays null, so callers fall back to the planner's default.
				if (_maxSessionDuration is null)
					return null;

				// The stored duration is clamped by the weekly, daily and total caps. For example,
				// 6h with a 4h daily cap reads back as 4h.
				var cappedTicks = Math.Min(MaxNumberOfHourPerWeek.Ticks, Math.Min(_maxSessionDuration.GetValueOrDefault().Ticks, MaxNumberOfHourPerDay.Ticks));
				return new TimeSpan(Math.Min(cappedTicks, (TotalNumberOfHour ?? TimeSpan.MaxValue).Ticks));
			}
			set => _maxSessionDuration = value;
		}

		/// <summary>
		/// Sets weekdays.
		/// </summary>
		/// <param name="weekdays">The days of the week allowed</param>
		/// <returns></returns>
		public PlanOption WithWeekdays(params DayOfWeek[] weekdays)
		{
			Weekdays = [.. weekdays];
			return this;
		}

		/// <summary>
		/// Sets break between slots.
		/// </summary>
		/// <param name="timeBetweenSlots">The break between two slots</param>
		/// <returns></returns>
		public PlanOption WithBreakBetweenSlots(TimeSpan timeBetweenSlots)
		{
			TimeBetweenSlots = timeBetweenSlots;
			return this;
		}

		/// <summary>
		/// Sets priority.
		/// </summary>
		/// <param name="priority">The planning priority</param>
		/// <returns></returns>
		public PlanOption WithPriority(int priority)
		{
			Priority = priority;
			return this;
		}

		/// <summary>
		/// Sets time preference.
		/// </summary>
		/// <param name="timePreference">
		/// The preferred time of day.
		/// </param>
		/// <returns></returns>
		public PlanOption WithTimePreference(TimePreference timePreference)
		{
			TimePreference = timePreference;
			return this;
		}

		/// <summary>
		/// Sets max number of hour per day.
		/// </summary>
		/// <param name="maxNumberOfHourPerDay">
		/// The maximum time allowed per day.
		/// </param>
		/// <returns></returns>
		public PlanOption WithMaxNumberOfHourPerDay(TimeSpan maxNumberOfHourPerDay)
		{
			MaxNumberOfHourPerDay = maxNumberOfHourPerDay;
			return this;
		}

		/// <summary>
		/// Sets max number of hour per week.
		/// </summary>
		/// <param name="maxNumberOfHourPerWeek">
		/// The maximum time allowed per week.
		/// </param>
		/// <returns></returns>
		public PlanOption WithMaxNumberOfHourPerWeek(TimeSpan maxNumberOfHourPerWeek)
		{
			MaxNumberOfHourPerWeek = maxNumberOfHourPerWeek;
			return this;
		}

		/// <summary>
		/// Sets total number of hour.
		/// </summary>
		/// <param name="totalNumberOfHour">The total time allowed</param>
		/// <returns></returns>
		public PlanOption WithTotalNumberOfHour(TimeSpan totalNumberOfHour)
		{
			TotalNumberOfHour = totalNumberOfHour;
			return this;
		}

		/// <summary>
		/// Sets max session duration.
		/// </summary>
		/// <param name="maxSessionDuration">The maximum duration of one session</param>
		/// <returns></returns>
		public PlanOption WithMaxSessionDuration(TimeSpan maxSessionDuration)
		{
			// This writes the backing field directly, bypassing no logic, since the setter does
			// the same.
			_maxSessionDuration = maxSessionDuration;
			return this;
		}
	}
}
