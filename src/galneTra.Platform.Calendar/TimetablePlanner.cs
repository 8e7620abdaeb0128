/*
 * Builds a timetable lazily. Fluent setters fill the planner's fields, and Build walks each
 * discipline, each of its teachers and each date in range, placing slots one after another and
 * yielding merged lesson tuples as an async stream. Build's local state is shared by every teacher
 * and discipline within one enumeration, so earlier placements block later ones and count toward
 * the hour limits. That state is occupiedSlots by date and disciplineHours by discipline, week and
 * date. Each candidate slot must pass local overlap, break and limit checks before the caller's
 * callbacks are awaited. Finish configuring before enumerating, because Build reads the fields as
 * it runs.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Dates;

namespace galneTra.Platform.Calendar;

/// <summary>
/// Holds configuration only. Every enumeration of Build starts with empty occupancy and hour
/// tallies.
/// </summary>
public class TimetablePlanner
{
    /// <summary>
    /// Weekdays replaces this set outright, and dates whose day is not in it are skipped.
    /// </summary>
    private HashSet<DayOfWeek> _weekdays = new() { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday };

    /// <summary>
    /// Inclusive date ranges on which nothing is placed, compared against each start-of-day date in
    /// Build.
    /// </summary>
    private HashSet<(DateTimeOffset, DateTimeOffset)> _breakDates = new();
    /// <summary>
    /// Time-of-day breaks that apply to every date. BreakTimes only adds to this set, so the two
    /// defaults stay blocked whatever the caller passes.
    /// </summary>
    private HashSet<TimeSlot> _breakTimes = new()
    {
        new TimeSlot(null, null, default, new TimeOnly(12, 0), new TimeOnly(14, 0)),
        new TimeSlot(null, null, default, new TimeOnly(0, 0), new TimeOnly(6, 0))
    };

    /// <summary>
    /// Both bounds are inclusive, so the default range covers eight calendar dates.
    /// </summary>
    private DateTimeOffset _startOn = DateTimeOffset.UtcNow.Date;
    private DateTimeOffset _endsOn = DateTimeOffset.UtcNow.Date.AddDays(7);

    private HashSet<Teacher> _teachers = new();
    private HashSet<Discipline> _disciplines = new();
    private HashSet<Room> _rooms = new();

    private TimeOnly _startOfDay = new TimeOnly(8, 0);
    private TimeOnly _endOfDay = new TimeOnly(18, 0);
    private TimeOnly _startOfAfternoon = new TimeOnly(14, 0);
    private TimeOnly _startOfEvening = new TimeOnly(18, 0);

    /// <summary>
    /// Gap between consecutive slots. Zero lets lessons touch, which is what allows adjacent slots
    /// to merge.
    /// </summary>
    private TimeSpan _timeBetweenSlots = new TimeSpan(0, 0, 0);

    /// <summary>
    /// Each callback defaults to accepting every slot. The setters below wrap the caller's delegate
    /// so it sees only the fields named in its tuple.
    /// </summary>
    private Func<TimeSlot, Task<bool>> _isSlotFreeFunc = _ => Task.FromResult(true);
    private Func<TimeSlot, Task<bool>> _isRoomFreeFunc = _ => Task.FromResult(true);
    private Func<TimeSlot, Task<bool>> _isTeacherFreeFunc = _ => Task.FromResult(true);

    public TimetablePlanner IsSlotFree(Func<(DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt), Task<bool>> isSlotFreeFunc)
    {
        ArgumentNullException.ThrowIfNull(isSlotFreeFunc, nameof(isSlotFreeFunc));
        _isSlotFreeFunc = (slot) => isSlotFreeFunc((slot.Date, slot.StartAt, slot.EndsAt));
        return this;
    }

    public TimetablePlanner IsRoomFree(Func<(long? RoomId, DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt), Task<bool>> isRoomFreeFunc)
    {
        ArgumentNullException.ThrowIfNull(isRoomFreeFunc, nameof(isRoomFreeFunc));
        _isRoomFreeFunc = (slot) => isRoomFreeFunc((slot.RoomId, slot.Date, slot.StartAt, slot.EndsAt));
        return this;
    }

    public TimetablePlanner IsTeacherFree(Func<(long? TeacherId, DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt), Task<bool>> isTeacherFreeFunc)
    {
        ArgumentNullException.ThrowIfNull(isTeacherFreeFunc, nameof(isTeacherFreeFunc));
        _isTeacherFreeFunc = (slot) => isTeacherFreeFunc((slot.TeacherId, slot.Date, slot.StartAt, slot.EndsAt));
        return this;
    }

    public TimetablePlanner StartOfAfternoon(TimeOnly startOfAfternoon)
    {
        _startOfAfternoon = startOfAfternoon;
        return this;
    }

    public TimetablePlanner StartOfEvening(TimeOnly startOfEvening)
    {
        _startOfEvening = startOfEvening;
        return this;
    }

    public TimetablePlanner During(DateTimeOffset? startOn, DateTimeOffset? endsOn)
    {
        // When StartOfDay gives null for an argument, the current bound is kept. A reversed pair
        // is swapped so the date loop in Build always moves forward.
        _startOn = startOn.StartOfDay() ?? _startOn;
        _endsOn = endsOn.StartOfDay() ?? _endsOn;
        if (_endsOn < _startOn) (_startOn, _endsOn) = (_endsOn, _startOn);
        return this;
    }

    public TimetablePlanner StartOfDay(TimeOnly startOfDay)
    {
        _startOfDay = startOfDay;
        return this;
    }

    public TimetablePlanner EndOfDay(TimeOnly endOfDay)
    {
        _endOfDay = endOfDay;
        return this;
    }

    public TimetablePlanner BreakBetweenSlots(TimeSpan timeBetweenSlots)
    {
        _timeBetweenSlots = timeBetweenSlots;
        return this;
    }

    /// <summary>
    /// Each pair becomes a time-of-day slot with no teacher, room or date, matched against
    /// candidates by IsBetween on every date.
    /// </summary>
    public TimetablePlanner BreakTimes(params (TimeOnly startAt, TimeOnly endsAt)[] deadSlots)
    {
        foreach (var (startAt, endsAt) in deadSlots)
        {
            _breakTimes.Add(new TimeSlot(null, null, default, startAt, endsAt));
        }
        return this;
    }

    public TimetablePlanner BreakDates(params (DateTimeOffset startAt, DateTimeOffset endsAt)[] deadSlots)
    {
        foreach (var (startAt, endsAt) in deadSlots)
        {
            _breakDates.Add((startAt, endsAt));
        }
        return this;
    }

    public TimetablePlanner Weekdays(params DayOfWeek[] weekdays)
    {
        _weekdays = weekdays.ToHashSet();
        return this;
    }

    public TimetablePlanner AddTeacher(params (long Id, long[] TeacherDisciplines, TimePreference TimePreference, int Priority)[] items)
    {
        foreach (var item in items)
        {
            _teachers.Add(new Teacher(item.Id, item.TeacherDisciplines, item.TimePreference, item.Priority));
        }
        return this;
    }

    public TimetablePlanner AddDiscipline(params (long Id, long ActivityId, TimeSpan SlotTime, TimeSpan MaxNumberOfHourPerDay, TimeSpan MaxNumberOfHourPerWeek, TimePreference TimePreference, int Priority)[] items)
    {
        foreach (var item in items)
        {
            // SlotTime is clamped to the smallest of slot length, daily maximum and weekly
            // maximum. For example, a 3h slot with a 2h daily and 10h weekly cap is stored as 2h.
            _disciplines.Add(new Discipline(item.Id, item.ActivityId, new TimeSpan(Math.Min(Math.Min(item.SlotTime.Ticks, item.MaxNumberOfHourPerDay.Ticks), item.MaxNumberOfHourPerWeek.Ticks)), item.MaxNumberOfHourPerDay, item.MaxNumberOfHourPerWeek, item.TimePreference, item.Priority));
        }
        return this;
    }

    public TimetablePlanner AddRoom(params (long Id, long[] RoomActivities, int Priority)[] items)
    {
        foreach (var item in items)
        {
            _rooms.Add(new Room(item.Id, item.RoomActivities, item.Priority));
        }
        return this;
    }
    #region private
    /// <summary>
    /// True when the slot overlaps the window; slots that only touch an edge do not count. For
    /// example, an existing 10:00–11:00 slot against an 11:00–12:00 window fails all three clauses.
    /// </summary>
    private bool IsBetween(TimeSlot slot, TimeOnly startAt, TimeOnly endsAt) => startAt < slot.StartAt && slot.EndsAt <= endsAt ||
                                                                         slot.StartAt <= startAt && startAt < slot.EndsAt ||
                                                                         slot.StartAt < endsAt && endsAt <= slot.EndsAt;

    /// <summary>
    /// Yields one tuple per merged lesson block, in placement order. Consecutive slots with the
    /// same discipline, teacher, activity, room and date are joined before yielding.
    /// </summary>
    public async IAsyncEnumerable<(long DisciplineId, long? TeacherId, long ActivityId, long? RoomId, DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt)> Build()
    {
        var occupiedSlots = new Dictionary<DateTimeOffset, HashSet<TimeSlot>>();
        var disciplineHours = new Dictionary<long, Dictionary<int, Dictionary<DateTimeOffset, TimeSpan>>>();

        (long DisciplineId, long? TeacherId, long ActivityId, long? RoomId, DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt) last = default;

        // Lower Priority values are placed first and claim the earliest free times. Longer slots
        // win ties.
        foreach (var discipline in _disciplines.OrderBy(e => e.Priority).ThenBy(e => e.TimePreference).ThenByDescending(e => e.SlotTime))
        {
            // Only rooms whose activity list contains the discipline's activity are tried, lowest
            // Priority first.
            var rooms = _rooms
                         .Where(room => room.RoomActivities.Contains(discipline.ActivityId))
                         .OrderBy(e => e.Priority)
                         .ToList();

            foreach (var teacher in _teachers.Where(t => t.TeacherDisciplines.Contains(discipline.Id))
                                             .OrderBy(e => e.Priority)
                                             .ThenBy(e => e.TimePreference))
            {
                // Each teacher rescans the whole date range, seeing what earlier teachers and
                // disciplines already occupy.
                var currentDate = _startOn;

                while (currentDate <= _endsOn)
                {
                    if (!_weekdays.Contains(currentDate.DayOfWeek))
                    {
                        currentDate = currentDate.AddDays(1);
                        continue;
                    }

                    // True when one more slot would pass the weekly maximum, in which case the
                    // rest of that week is skipped.
                    if (CanStudyForHoursPerWeek(discipline, currentDate))
                    {
                        currentDate = currentDate.StartOfNextWeek();
                        continue;
                    }

                    if (!occupiedSlots.ContainsKey(currentDate))
                    {
                        occupiedSlots.Add(currentDate, new HashSet<TimeSlot>());
                    }

                    // The discipline's own preference decides the first start time. Only when it
                    // matches none of the three cases does the teacher's preference choose.
                    var startOfDay = discipline.TimePreference switch
                    {
                        TimePreference.MorningAndAfternoon => _startOfDay,
                        TimePreference.Afternoon => _startOfAfternoon,
                        TimePreference.Evening => _startOfEvening,
                        _ => teacher.TimePreference switch
                        {
                            TimePreference.Afternoon => _startOfAfternoon,
                            TimePreference.Evening => _startOfEvening,
                            _ => _startOfDay
                        },
                    };

                    var nextStartTime = startOfDay;

                    // CanStudyForHoursPerDay returns true once another slot would pass the daily
                    // or weekly cap, so this keeps placing slots until then. It also stops when
                    // the day runs out or no slot is found.
                    while (!CanStudyForHoursPerDay(discipline, currentDate))
                    {
                        var maxEndTime = occupiedSlots[currentDate]
                                            .Select(slot => slot.EndsAt)
                                            .Where(e => e <= nextStartTime)
                                            .OrderByDescending(e => e)
                                            .FirstOrDefault();

                        startOfDay = maxEndTime > startOfDay ? maxEndTime : startOfDay;

                        var endTime = startOfDay.Add(discipline.SlotTime);
                        nextStartTime = endTime;

                        // A slot ending after the configured end of day closes the day for this
                        // teacher.
                        if (endTime > _endOfDay)
                        {
                            break;
                        }

                        // The slot found may be at another time than asked, so both bounds are
                        // taken from it below.
                        var currentSlot = await FindAvailableSlot(startOfDay, endTime);

                        if (currentSlot == null)
                        {
                            break;
                        }

                        startOfDay = currentSlot.StartAt;
                        endTime = currentSlot.EndsAt;

                        // The start is shifted back by the gap here and forward again inside
                        // AddOccupiedSlot. The stored slot and the hour tally therefore match the
                        // found slot exactly.
                        AddOccupiedSlot((discipline.Id, teacher.Id, discipline.ActivityId, currentSlot.RoomId, currentDate, currentSlot.StartAt.Add(-_timeBetweenSlots), currentSlot.EndsAt));

                        // The all-default pattern marks "no pending block". Real entries always
                        // carry a non-null TeacherId, so they never match it. With a zero gap, a
                        // pending 8:00–9:00 block followed by a 9:00–10:00 slot for the same keys
                        // becomes one 8:00–10:00 block.
                        if (last is not { DisciplineId: 0, TeacherId: null, ActivityId: 0, RoomId: null, Date.UtcTicks: 0, StartAt.Ticks: 0, EndsAt.Ticks: 0 } &&
                                 discipline.Id == last.DisciplineId &&
                                 teacher.Id == last.TeacherId &&
                                 discipline.ActivityId == last.ActivityId &&
                                 (currentSlot.RoomId == last.RoomId) &&
                                 currentDate == last.Date &&
                                 last.EndsAt == currentSlot.StartAt.Add(_timeBetweenSlots))
                        {
                            // The block is extended rather than yielded, so a merged lesson is
                            // emitted only once it ends.
                            last = (last.DisciplineId, last.TeacherId, last.ActivityId, last.RoomId, last.Date, last.StartAt, endTime);
                            continue;
                        }

                        if (last is not { DisciplineId: 0, TeacherId: null, ActivityId: 0, RoomId: null, Date.UtcTicks: 0, StartAt.Ticks: 0, EndsAt.Ticks: 0 })
                        {
                            // A different slot ends the pending block, which is emitted before a
                            // new one starts.
                            yield return last;
                        }

                        last = (discipline.Id, teacher.Id, discipline.ActivityId, currentSlot.RoomId, currentDate, currentSlot.StartAt, endTime);

                    }

                    // Flushes the day's pending block and resets the marker, so yielded blocks
                    // never span dates or teachers.
                    if (last is not { DisciplineId: 0, TeacherId: null, ActivityId: 0, RoomId: null, Date.UtcTicks: 0, StartAt.Ticks: 0, EndsAt.Ticks: 0 })
                    {
                        yield return last;
                    }
                    last = default;

                    currentDate = currentDate.AddDays(1);
                }

                // Local function that reads currentDate, teacher and rooms from the enclosing
                // loops. It returns the first room and time that pass every check, or null when
                // none does on this date.
                async Task<TimeSlot> FindAvailableSlot(TimeOnly startAt, TimeOnly endsAt)
                {
                    // First pass tries the requested window in each room without an overlapping
                    // occupied slot. Room and occupancy checks run before the teacher and slot
                    // callbacks.
                    foreach (var room in rooms.Where(room => !occupiedSlots[currentDate].Any(slot => slot.RoomId == room.Id && IsBetween(slot, startAt, endsAt))))
                    {
                        if (await _isRoomFreeFunc.Invoke(new TimeSlot(null, room.Id, currentDate, startAt, endsAt)) && await CanOccupySlot(room.Id, startAt, endsAt))
                        {
                            return new TimeSlot(teacher.Id, room.Id, currentDate, startAt, endsAt);
                        }
                    }

                    // Second pass scans the whole day from the configured start of day, ignoring
                    // time preferences, with the same slot length.
                    var slotStartTime = _startOfDay;
                    var slotDuration = endsAt - startAt;
                    while (slotStartTime < _endOfDay)
                    {
                        var slotEndTime = slotStartTime.Add(slotDuration);
                        if (slotEndTime > _endOfDay)
                        {
                            break;
                        }
                        foreach (var room in rooms.Where(room => !occupiedSlots[currentDate].Any(slot => slot.RoomId == room.Id && IsBetween(slot, slotStartTime, slotEndTime))))
                        {
                            if (await _isRoomFreeFunc.Invoke(new TimeSlot(null, room.Id, currentDate, slotStartTime, slotEndTime)) && await CanOccupySlot(room.Id, slotStartTime, slotEndTime))
                            {
                                return new TimeSlot(teacher.Id, room.Id, currentDate, slotStartTime, slotEndTime);
                            }
                        }

                        var maxEndTime = occupiedSlots[currentDate]
                                        .Select(slot => slot.EndsAt)
                                        .Where(e => e <= slotEndTime)
                                        .OrderByDescending(e => e)
                                        .FirstOrDefault();

                        // Skips to the latest occupied end that falls after the current start,
                        // otherwise a whole slot ahead. For example, with a 1h length at 8:00 and
                        // 8:00–8:30 occupied, the next try is 8:30; with nothing occupied it is
                        // 9:00.
                        slotStartTime = maxEndTime > slotStartTime ? maxEndTime : slotEndTime;
                    }
                    // Null makes the caller end the day for this teacher.
                    return null;

                    async Task<bool> CanOccupySlot(long roomId, TimeOnly slotStartAt, TimeOnly slotEndsAt)
                    {
                        // Any occupied slot on the date blocks the window, whatever its room or
                        // teacher, so at most one lesson runs at a time per date. The caller's
                        // callbacks are awaited only after the cheaper local checks pass, teacher
                        // before slot.
                        return (!occupiedSlots[currentDate].Any(slot => IsBetween(slot, slotStartAt, slotEndsAt)) &&
                              !_breakTimes.Any(slot => IsBetween(slot, slotStartAt, slotEndsAt)) &&
                              !_breakDates.Any(date => date.Item1 <= currentDate && currentDate <= date.Item2))
                            && (await _isTeacherFreeFunc.Invoke(new TimeSlot(teacher.Id, null, currentDate, slotStartAt, slotEndsAt)))
                            && (await _isSlotFreeFunc.Invoke(new TimeSlot(teacher.Id, roomId, currentDate, slotStartAt, slotEndsAt)));
                    }
                }
            }
        }

        // Records a placed slot in both shared tallies, creating the nested per-date,
        // per-discipline and per-week entries on first use.
        void AddOccupiedSlot((long DisciplineId, long? TeacherId, long ActivityId, long? RoomId, DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt) entry)
        {
            if (!occupiedSlots.ContainsKey(entry.Date))
            {
                occupiedSlots.Add(entry.Date, new HashSet<TimeSlot>());
            }

            // Undoes the shift applied by the caller, so the stored start is the found slot's
            // start.
            var startAt = entry.StartAt.Add(_timeBetweenSlots);
            occupiedSlots[entry.Date].Add(new TimeSlot(entry.TeacherId, entry.RoomId, entry.Date, startAt, entry.EndsAt));

            if (!disciplineHours.TryGetValue(entry.DisciplineId, out Dictionary<int, Dictionary<DateTimeOffset, TimeSpan>>? weekHours))
            {
                weekHours = new Dictionary<int, Dictionary<DateTimeOffset, TimeSpan>>();
                disciplineHours.Add(entry.DisciplineId, weekHours);
            }

            var week = entry.Date.WeekNumber();
            if (!weekHours.TryGetValue(week, out Dictionary<DateTimeOffset, TimeSpan>? hours))
            {
                hours = new Dictionary<DateTimeOffset, TimeSpan>();
                weekHours.Add(week, hours);
            }

            // Daily hours accumulate per discipline across all teachers, so the caps are shared by
            // everyone teaching it.
            if (hours.TryGetValue(entry.Date, out var hour))
            {
                hour += entry.EndsAt - startAt;
                hours[entry.Date] = hour;
            }
            else
            {
                hours[entry.Date] = entry.EndsAt - startAt;
            }
        }

        // Returns true when no further slot fits today. It creates empty tally entries as a side
        // effect. For example, with a 2h daily cap and a 1h slot, 1h recorded gives 2h and another
        // slot is allowed; 2h recorded gives 3h and placement stops.
        bool CanStudyForHoursPerDay(Discipline discipline, DateTimeOffset currentDate)
        {
            if (!disciplineHours.TryGetValue(discipline.Id, out Dictionary<int, Dictionary<DateTimeOffset, TimeSpan>>? weekHours))
            {
                weekHours = new Dictionary<int, Dictionary<DateTimeOffset, TimeSpan>>();
                disciplineHours.Add(discipline.Id, weekHours);
            }

            var week = currentDate.WeekNumber();
            if (!weekHours.TryGetValue(week, out Dictionary<DateTimeOffset, TimeSpan>? hours))
            {
                hours = new Dictionary<DateTimeOffset, TimeSpan>();
                weekHours.Add(week, hours);
            }

            if (hours.TryGetValue(currentDate, out var hour))
            {
                // With hours already recorded today, the weekly cap is checked too.
                return hour + discipline.SlotTime > discipline.MaxNumberOfHourPerDay || CanStudyForHoursPerWeek(discipline, currentDate);
            }
            return discipline.SlotTime > discipline.MaxNumberOfHourPerDay;
        }

        // Returns true when another slot would pass the weekly maximum, counting the gap once per
        // recorded day.
        bool CanStudyForHoursPerWeek(Discipline discipline, DateTimeOffset currentDate)
        {
            if (!disciplineHours.TryGetValue(discipline.Id, out Dictionary<int, Dictionary<DateTimeOffset, TimeSpan>>? weekHours))
            {
                weekHours = new Dictionary<int, Dictionary<DateTimeOffset, TimeSpan>>();
                disciplineHours.Add(discipline.Id, weekHours);
            }

            var week = currentDate.WeekNumber();
            if (!weekHours.TryGetValue(week, out Dictionary<DateTimeOffset, TimeSpan>? hours))
            {
                hours = new Dictionary<DateTimeOffset, TimeSpan>();
                weekHours.Add(week, hours);
            }

            // For example, with a 5h weekly cap, a zero gap, a 1h slot and days of 2h and 2h, the
            // total is 5h and the slot is allowed. Adding another 1h day makes 6h, which blocks
            // the rest of the week.
            return hours.Values.Sum(e => e + _timeBetweenSlots) + discipline.SlotTime > discipline.MaxNumberOfHourPerWeek;
        }
    }


    #region records
    /// <summary>
    /// Record equality compares array members by reference, so the same Id with a different array
    /// instance stays as a separate entry in the sets.
    /// </summary>
    private record Teacher(long Id, long[] TeacherDisciplines, TimePreference TimePreference, int Priority = 1);

    private record Discipline(long Id, long ActivityId, TimeSpan SlotTime, TimeSpan MaxNumberOfHourPerDay, TimeSpan MaxNumberOfHourPerWeek, TimePreference TimePreference, int Priority = 1);

    private record Room(long Id, long[] RoomActivities, int Priority = 1);

    /// <summary>
    /// Break times use null ids and a default date, and only their times are compared.
    /// </summary>
    private record TimeSlot(long? TeacherId, long? RoomId, DateTimeOffset Date, TimeOnly StartAt, TimeOnly EndsAt);
    #endregion
    #endregion
}
