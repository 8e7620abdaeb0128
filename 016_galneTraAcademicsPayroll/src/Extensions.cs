/*
 * Derives a staff member's pay dates from their paycheck history. LastPaycheck takes the latest
 * PayDay among paychecks with no DeletedOn. NextPaycheck adds one salary-frequency period to that
 * date. Both read staff.Paychecks, so it must be loaded, and NextPaycheck also reads JobPosition.
 */
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Models.Definition.Dates;

namespace galneTra.Academics.Payroll;

static class Extensions
{
    public static DateTimeOffset? NextPaycheck(this Staff staff)
    {
        var lastPayday = staff is null ? null : LastPaycheck(staff);
        // Null is returned when there is no staff, no undeleted paycheck, or only a default
        // PayDay.
        if (staff is null || lastPayday is not { } || lastPayday == default(DateTimeOffset))
            return default;
        
        // A Day frequency returns the last payday unchanged. AddMonths clamps to the month's end,
        // so a monthly payday on the 31st is followed by the last day of the next month.
        return staff.JobPosition.SalaryFrequency switch
        {
            TimeInterval.Day => lastPayday,
            TimeInterval.Month => lastPayday.Value.AddMonths(1),
            TimeInterval.Quarter => lastPayday.Value.AddMonths(3),
            TimeInterval.Semestre => lastPayday.Value.AddMonths(6),
            TimeInterval.Year => lastPayday.Value.AddYears(1),
            TimeInterval.Week => lastPayday.Value.AddDays(7),
            TimeInterval.BiWeek => lastPayday.Value.AddDays(14),
            _ => throw new ArgumentOutOfRangeException()
        };

    }

    public static DateTimeOffset? LastPaycheck(this Staff staff)
        => staff.Paychecks
                .Where(p => !p.DeletedOn.HasValue)
                .OrderByDescending(p => p.PayDay)
                .FirstOrDefault()
               ?.PayDay;
}
