/*
 * For one staff member, taught time is summed for each distinct activity and discipline among the
 * non-graded schedules the filter selects. Each sum is yielded as a teaching model with humanized
 * hours, a share of the discipline's total time and a zero amount. Lazy loading is switched on
 * before the queries run. Graders lists a schedule's graders as staff models, loaded with their
 * accounts and biometrics.
 */
using Humanizer;
using System.Runtime.CompilerServices;
using galneTra.Academics.Models;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Hr.Staffs;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Scheduling;

public partial class ScheduleController : ApiController<Schedule, ScheduleModel, ScheduleCreateForm, ScheduleUpdateForm, ScheduleController>
{
    public async IAsyncEnumerable<ViewModels.Hr.TeachingModel> Teaching(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token = default)
    {
        WithLazyLoading(true);
        TeachingModel? entry = null;

        var staff = await _repository.Of<Staff>(true).FirstAsync(queryFilter.StaffId, token);

        var schedules = _schedules.Schedules(queryFilter).Include(e => e.Activity).Include(e => e.Discipline)
            .Where(e => !e.Activity.IsGraded)
            .ToList();

        foreach (var schedule in schedules.Select(s => new { s.Activity, s.Discipline }).Distinct())
        {
            // The total covers every schedule of the discipline under the same filter, whatever
            // its teacher or grading. The staff member's own time is taken only from the loaded
            // non-graded schedules whose teacher is that staff member.
            var totalTime = await _schedules.Schedules(queryFilter with {
                DisciplineId = schedule.Discipline.Id
            })
            .TimeSpan(queryFilter, token);

            var teaching = schedules.Where(e => e.Discipline.Id == schedule.Discipline.Id && e.TeacherId == staff!.Id)
                .TimeSpan(queryFilter);

            // Percentage is the staff member's share of total minutes: 90 of 360 gives 0.25,
            // written by P2 as 25.00 percent in the current culture's style. When either time is
            // zero, the value is 0 formatted the same way.
            entry = new TeachingModel {
                DisciplineId = schedule.Discipline.Id,
                Name = schedule.Discipline.Name,
                Color = schedule.Activity.Color,
                Hours = teaching.Humanize(),
                Amount = MoneyModel.Zero,
                Percentage = teaching != TimeSpan.Zero && totalTime != TimeSpan.Zero
                    ? (teaching.TotalMinutes / totalTime.TotalMinutes).ToString("P2")
                    : 0.ToString("p2"),
                Description = schedule.Discipline.Name
            };

            yield return entry;
        }
    }

    public async IAsyncEnumerable<StaffModel> Graders(Id scheduleId, [EnumeratorCancellation] CancellationToken token = default)
    {
        var schedule = await _repository.Of<Schedule>(true)
            .Include(e => e.Graders)
                .ThenInclude(e => e.Account)
                    .ThenInclude(e => e.Biometric)
            .FirstAsync(scheduleId, token);

        _ = await EnsureCanRead(schedule);

        foreach (var grader in schedule.Graders)
            yield return Map<StaffModel>(grader);
    }
}
