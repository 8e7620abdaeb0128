/*
 * Derives a staff member's pay dates from their paycheck history. LastPaycheck takes the latest
 * PayDay among paychecks with no DeletedOn. NextPaycheck adds one salary-frequency period to that
 * date. Both read staff.Paychecks, so it must be loaded, and NextPaycheck also reads JobPosition.
 */
using galneTra.Platform.Models.Hr;
using galneTra.Academics.Models.Hr;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace galneTra.Academics.Payroll;

static class Extensions
{
    /// <summary>
    /// Calls action for each entity of type T that the repository's context starts tracking, until
    /// the returned handle is disposed.
    /// </summary>
    public static IDisposable OnTracked<T>(this IRepository<Paycheck> repository, Action<T> action)
    {
        var tracker = repository.Db().ChangeTracker;
        EventHandler<EntityTrackedEventArgs> handler = (_, e) => { if (e.Entry.Entity is T item) action(item); };
        tracker.Tracked += handler;
        return new Unsubscriber(() => tracker.Tracked -= handler);
    }

    sealed class Unsubscriber(Action dispose) : IDisposable
    {
        public void Dispose() => dispose();
    }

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
            TimeInterval.Daily => lastPayday,
            TimeInterval.Monthly => lastPayday.Value.AddMonths(1),
            TimeInterval.Quarterly => lastPayday.Value.AddMonths(3),
            TimeInterval.HalfYearly => lastPayday.Value.AddMonths(6),
            TimeInterval.Yearly => lastPayday.Value.AddYears(1),
            TimeInterval.Weekly => lastPayday.Value.AddDays(7),
            TimeInterval.BiWeekly => lastPayday.Value.AddDays(14),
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
