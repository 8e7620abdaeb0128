/*
 * Extension methods for the academics models. They expand a recurrence rule into concrete dates,
 * total scheduled time, average weighted marks, format a grade against a grading system, and
 * filter enrollments, attendance records and staff schedules by date window. The Occurrences
 * methods turn a rule's weekdays into dates where the filter window overlaps the rule's own range,
 * and the TimeSpan overloads multiply each rule's per-occurrence length by that count.
 * MarksAverage and MarksGpa build on AllMarks, and GradeValue turns such a number into text.
 * WithStudent is the only method that changes its argument.
 */
using System.Collections.Concurrent;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.Academics.Models;

public static class Extensions
{
   /// <summary>
   /// Returns the dates, sorted ascending, on which the rule's ByDay weekdays fall inside the
   /// filter window after it is clamped to the rule's range. A null rule gives an empty sequence.
   /// </summary>
   public static IEnumerable<DateTimeOffset> Occurrences(this RRule? rRule, SearchFilter? queryFilter = null)
   {
      if (rRule is null)
      {
         return [];
      }

      ConcurrentBag<DateTimeOffset> events = new();

      // Filter bounds take precedence over rule bounds when present. A value missing from both
      // becomes default(DateTimeOffset), which equals MinValue and is caught by the checks below.
      DateTimeOffset startDate = (queryFilter?.StartOn ?? rRule.StartOn).GetValueOrDefault();
      DateTimeOffset endDate = (queryFilter?.EndsOn ?? rRule.EndsOn).GetValueOrDefault();

      // A missing start date moves the start to the current time. A filter with a start but no
      // end keeps its start, and the range then covers one day.
      if (startDate == DateTimeOffset.MinValue)
      {
         startDate = DateTimeOffset.UtcNow;
      }

      if (endDate == DateTimeOffset.MinValue)
      {
         endDate = startDate;
      }

      // A lifted comparison with a null rule bound is false, so such a rule leaves the window
      // unclamped. For example, a filter from day 1 to day 30 and a rule from day 10 to day 20
      // give day 10 to day 20.
      if (rRule.StartOn > startDate)
      {
         startDate = rRule.StartOn.GetValueOrDefault();
      }

      if (rRule.EndsOn < endDate)
      {
         endDate = rRule.EndsOn.GetValueOrDefault();
      }

      // The walk runs on local wall-clock dates, so each result carries the local offset. For a
      // Monday-to-Sunday span with ByDay Monday and Wednesday, two dates remain.
      foreach (DateTimeOffset date in startDate.LocalDateTime.EachDay(endDate.LocalDateTime).Where(d => rRule.ByDay.Contains(d.DayOfWeek)))
      {
         events.Add(date);
      }

      // ConcurrentBag has no defined enumeration order, so Order() is what makes the result
      // chronological.
      return events.Order();
   }

   /// <summary>
   /// This overload has no fallback to the current time and no one-day window, and EachDay runs on
   /// the DateTimeOffset values rather than on local times.
   /// </summary>
   public static IEnumerable<DateTimeOffset> Occurrences(this ScheduleCreateForm schedule, QueryFilter? queryFilter = null)
   {
      if (schedule is null)
      {
         return [];
      }

      ConcurrentBag<DateTimeOffset> events = new();
      DateTimeOffset startDate = (queryFilter?.StartOn ?? schedule.RRule.StartOn).GetValueOrDefault();
      DateTimeOffset endDate = (queryFilter?.EndsOn ?? schedule.RRule.EndsOn).GetValueOrDefault();

      if (schedule.RRule.StartOn > startDate)
      {
         startDate = schedule.RRule.StartOn.GetValueOrDefault();
      }

      if (schedule.RRule.EndsOn < endDate)
      {
         endDate = schedule.RRule.EndsOn.GetValueOrDefault();
      }

      // The weekday test runs in parallel, but the loop adds the results one at a time. The bag is
      // returned unsorted, so the dates come back in no defined order.
      foreach (DateTimeOffset date in startDate.EachDay(endDate).AsParallel().Where(d => schedule.RRule.ByDay.Contains(d.DayOfWeek)))
      {
         events.Add(date);
      }

      return events;
   }

   /// <summary>
   /// Each schedule adds its slot length times its occurrence count in the window; a missing EndsAt
   /// or StartAt counts as zero. For example, a 90-minute slot with 4 occurrences adds 360 minutes.
   /// Every schedule takes part, and only its occurrences are clipped to the window.
   /// </summary>
   public static TimeSpan TimeSpan(this IEnumerable<Schedules.Schedule> schedules, QueryFilter queryFilter)
   {
      return schedules.Select(e => System.TimeSpan.FromMinutes(((e.RRule.EndsAt - e.RRule.StartAt)?.TotalMinutes ?? 0) * e.RRule.Occurrences(queryFilter).Count())).Sum();
   }

   public static async Task<TimeSpan> TimeSpan(this IAsyncEnumerable<Schedules.Schedule> schedules, QueryFilter queryFilter, CancellationToken token)
   {
      // Only rules lying wholly inside the window are kept, so a rule that straddles an edge adds
      // nothing. A null filter bound makes the lifted comparisons false, and the result is then
      // zero.
      List<RRule> rules = await schedules.Where(e => e.RRule.StartOn >= queryFilter.StartOn && e.RRule.EndsOn <= queryFilter.EndsOn).Select(e => e.RRule).ToListAsync(token);
      if (!rules.Any())
      {
         return System.TimeSpan.Zero;
      }

      return rules.Select(e => System.TimeSpan.FromMinutes((e.EndsAt - e.StartAt)?.TotalMinutes ?? 0) * e.Occurrences(queryFilter).Count()).Sum();
   }

   /// <summary>
   /// Events already have concrete times, so each one counts once with its own length.
   /// </summary>
   public static TimeSpan TimeSpan(this IEnumerable<ScheduleEvent> schedules, QueryFilter queryFilter)
   {
      return schedules.Select(e => (e.EndsAt - e.StartAt)).Sum();
   }

   public static async Task<TimeSpan> TimeSpan(this IQueryable<Schedules.Schedule> schedules, QueryFilter queryFilter, CancellationToken token)
   {
      // Entity Framework runs the containment test in the database and loads only the RRule
      // values. Occurrences are then expanded and summed in memory.
      List<RRule> rules = await schedules.Where(e => e.RRule.StartOn >= queryFilter.StartOn && e.RRule.EndsOn <= queryFilter.EndsOn).Select(e => e.RRule).ToListAsync(token);
      if (!rules.Any())
      {
         return System.TimeSpan.Zero;
      }

      return rules.Select(e => System.TimeSpan.FromMinutes((e.EndsAt - e.StartAt)?.TotalMinutes ?? 0) * e.Occurrences(queryFilter).Count()).Sum();
   }

   public static IEnumerable<DayOfWeek> DayOfWeeks(this Schedules.Schedule schedule) => schedule.RRule.ByDay;

   public static IEnumerable<DayOfWeek> DayOfWeeks(this ScheduleCreateForm form) => form.RRule.ByDay;

   /// <param name="queryFilter">Query filter to check mark in dates</param>
   public static KeyValue<double, double> MarksAverage(this Schools.Student student, QueryFilter queryFilter)
   {
      // Weighted mean: the sum of score times weight divided by the sum of weights, or 0 with no
      // marks. For example, 12 with weight 2 and 15 with weight 1 give 39 / 3 = 13. A zero total
      // weight yields NaN or infinity, because this is double division.
      List<Examinations.Mark> marks = student.AllMarks(queryFilter).ToList();
      // The scale maximum comes from the first mark's discipline, first course, group and track. A
      // null on the null-conditional part of that path gives 20.
      return new KeyValue<double, double>(marks.Count > 0 ? marks.Sum(e => e.Score * e.Weight) / marks.Sum(e => e.Weight) : 0, marks.FirstOrDefault()?.Schedule?.Discipline?.Courses.FirstOrDefault()?.Group?.Track?.EducationSystem.GradingSystem.Max ?? 20);
   }

   /// <param name="queryFilter">Query filter to check mark in dates</param>
   public static KeyValue<double, double> MarksGpa(this Schools.Student student, QueryFilter queryFilter)
   {
      // The result is identical to MarksAverage: the same weighted mean and the same maximum with
      // 20 as the fallback.
      List<Examinations.Mark> marks = student.AllMarks(queryFilter).ToList();
      return new KeyValue<double, double>(marks.Count > 0 ? marks.Sum(e => e.Score * e.Weight) / marks.Sum(e => e.Weight) : 0, marks.FirstOrDefault()?.Schedule?.Discipline?.Courses.FirstOrDefault()?.Group?.Track?.EducationSystem.GradingSystem.Max ?? 20);
   }

   /// <param name="queryFilter">Query filter to check mark in dates</param>
   public static IEnumerable<Examinations.Mark> AllMarks(this Schools.Student student, QueryFilter queryFilter)
   {
      // Counts only marks on graded activities whose rule lies wholly inside the window. The
      // result is lazy, so its callers call ToList to enumerate it once.
      return student.Marks.Where(e =>
                                  e.Schedule.Activity.IsGraded &&
                                  e.Schedule.RRule.StartOn >= queryFilter.StartOn &&
                                  e.Schedule.RRule.EndsOn <= queryFilter.EndsOn);
   }

   public static IQueryable<Groups.Enrollment> Enrolled(this IQueryable<Groups.Group> groups, DateTimeOffset today)
   {
      // A campaign that ends exactly today still counts.
      return groups.SelectMany(e => e.Enrollments.Where(v => v.Status == EnrollmentStatus.Accepted && v.Campaign.EndsOn >= today));
   }

   public static IEnumerable<Groups.Enrollment> Enrolled(this Groups.Group group, DateTimeOffset today)
   {
      return group.Enrollments.Where(e => e.Status == EnrollmentStatus.Accepted && e.Campaign.EndsOn >= today);
   }

   public static IEnumerable<Studies.Discipline> Disciplines(this Groups.Group group)
   {
      // Yields one discipline per course, so a discipline shared by two courses appears twice.
      return group.Courses.Select(e => e.Discipline);
   }

   public static IQueryable<Groups.Enrollment> Enrolled(this IQueryable<Groups.Track> tracks, DateTimeOffset today)
   {
      // Every status except Waiting passes here, not only Accepted as in the group overloads.
      return tracks.SelectMany(t => t.Groups.SelectMany(group => group.Enrollments.Where(e => e.Status != EnrollmentStatus.Waiting && e.Campaign.EndsOn >= today)));
   }

   public static IEnumerable<Examinations.Assiduity> Absents(this Schedules.Schedule schedule, QueryFilter queryFilter)
   {
      // Selects unexcused absences in the inclusive window, narrowed to one account only when the
      // filter has an AccountId.
      return schedule.Assiduities.Where(e => e.EventDate >= queryFilter.StartOn && e.EventDate <= queryFilter.EndsOn && e.IsPresent == false && e.IsExcused == false && (queryFilter.AccountId == null || (Id)e.AccountId == queryFilter.AccountId));
   }

   public static IEnumerable<Examinations.Assiduity> Tardiness(this Schedules.Schedule schedule, QueryFilter queryFilter)
   {
      // Presence is not tested, so a record marked present but late counts.
      return schedule.Assiduities.Where(e => e.EventDate >= queryFilter.StartOn && e.EventDate <= queryFilter.EndsOn && e.Tardiness > System.TimeSpan.Zero && e.IsExcused == false && (queryFilter.AccountId == null || (Id)e.AccountId == queryFilter.AccountId));
   }

   public static IEnumerable<Schedules.Schedule> Supervisions(this Staff staff, IEnumerable<Schedules.Schedule> schedules, SearchFilter queryFilter)
   {
      // A rule overlaps the window if it covers all of it, starts strictly inside it or ends
      // strictly inside it. For a window from day 10 to day 20, a rule from day 5 to day 15
      // matches, but one from day 20 to day 30 only touches the edge and is excluded.
      return schedules.Where(schedule => (schedule.TeacherId == staff.Id || schedule.Supervisors.Any(e => e.Id == staff.Id)) &&
                                          ((schedule.RRule.StartOn <= queryFilter.StartOn && schedule.RRule.EndsOn >= queryFilter.EndsOn) ||
                                           (schedule.RRule.StartOn > queryFilter.StartOn && schedule.RRule.StartOn < queryFilter.EndsOn) ||
                                           (schedule.RRule.EndsOn > queryFilter.StartOn && schedule.RRule.EndsOn < queryFilter.EndsOn)) &&
                                          schedule.DeletedOn == null &&
                                          schedule.Discipline.Courses.Any(e => !e.DeletedOn.HasValue));
   }

   public static string GradeValue(this Groups.GradingSystem gradingSystem, double avg, bool isAvg = true)
   {
      // Takes the first scale in Value-then-Max order whose Max is at least avg. For example,
      // scales (Value 1, Max 9.99), (Value 2, Max 13.99) and (Value 3, Max 20) with avg 12.5 pick
      // Value 2. Nothing matches when avg exceeds every Max.
      Groups.GradeScale? score = gradingSystem.Scales.OrderBy(e => e.Value).ThenBy(e => e.Max).FirstOrDefault(e => avg <= e.Max);
      // An average shows two decimals when the method is Gpa, the precision has a fraction, or any
      // scale Value has one. A single mark checks only the precision.
      bool isDecimal = isAvg
                          ? gradingSystem.AverageMethod == GradeAverageMethod.Gpa ||
                            gradingSystem.Precision % 1 > 0 ||
                            gradingSystem.Scales.Any(e =>
                                                     {
                                                        double? remainder = e.Value % 1;
                                                        return remainder > 0 && remainder != null;
                                                     })
                          : gradingSystem.Precision % 1 > 0;
      // With no matching scale, the raw number is shown, and the maximum is appended only for an
      // Avg-method average.
      if (score is null)
      {
         return gradingSystem.AverageMethod == GradeAverageMethod.Avg && isAvg
                      ? $"{Stringify(avg)} /{gradingSystem.Max}"
                      : Stringify(avg);
      }

      // For example, 13.456 with integer precision and scales and a Max of 20 shows as "13 /20"
      // when it is an average. A single mark may add the scale letter.
      if (gradingSystem.AverageMethod == GradeAverageMethod.Avg)
      {
         return isAvg
                   ? $"{Stringify(avg)} /{gradingSystem.Max}"
                   : $"{Stringify(avg)}" + (gradingSystem.Representation == GradeRepresentation.Alpha && string.IsNullOrEmpty(score.Alpha) == false ? " (" + score.Alpha + ")" : "");
      }

      // An average shows the scale Value, falling back to avg; a single mark shows the Alpha,
      // falling back to the raw number when it is null. In the example above, Gpa gives "2.00".
      return (isAvg ? Stringify(score.Value.GetValueOrDefault(avg)) : score.Alpha) ?? Stringify(avg);

      string Stringify(double? number)
      {
         // A null number formats as an empty string.
         return isDecimal ? $"{number:F2}" : $"{number:0}";
      }
   }

   public static IEnumerable<Groups.Enrollment> Enrollments(this Schools.Student student, SearchFilter queryFilter)
   {
      return student.Enrollments.Where(e => e.Campaign.Between(queryFilter.StartOn, queryFilter.EndsOn) && e.Status == EnrollmentStatus.Accepted);
   }

   /// <summary>
   /// Set student in query filter
   /// </summary>
   /// <param name="queryFilter">current query filter</param>
   /// <param name="studentId">Student Id to filter by</param>
   public static QueryFilter WithStudent(this QueryFilter queryFilter, Id? studentId)
   {
      // The filter is changed in place and returned. An id that IsEmpty reports as empty is stored
      // as null.
      ArgumentNullException.ThrowIfNull(queryFilter);
      if (studentId.IsEmpty())
      {
         queryFilter.StudentId = null;
         return queryFilter;
      }

      queryFilter.StudentId = studentId;
      return queryFilter;
   }
}
