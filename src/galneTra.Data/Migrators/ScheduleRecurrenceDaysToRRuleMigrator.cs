/*
 * Gives every schedule without a recurrence rule a weekly rule built from its recurrence and
 * slash-separated day list, saving each schedule right after converting it.
 */
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Schedules;
using galneTra.Humanizers.Standard.Extensions;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;

namespace galneTra.Data.Migrators;

public class ScheduleRecurrenceDaysToRRuleMigrator : BaseAPI, IDataMigrator
{
    
    readonly IFactory<DataContext> _dbFactory;
    
    public ScheduleRecurrenceDaysToRRuleMigrator(IFactory<DataContext> dbFactory,Factory factory) : base(factory)
    {
        _dbFactory = dbFactory;
    }
    
    public async Task Migrate(CancellationToken token)
    {
        using var db = _dbFactory.New();

        await foreach (var schedule in db.Set<Schedule>().AsAsyncEnumerable())
        {
            if (schedule.RRule is not null)
                continue;
            
            // Tokens that fail to parse become 0 and every 0 is filtered out, so "1/x/3" yields
            // Monday and Wednesday.
            Func<string, int> ToInt = e => int.TryParse(e, out var a) ? a : 0;
            Func<int, bool> To = e => e != 0;
            // Interval is the recurrence count divided by 7 with integer division, so 14 gives 2
            // and 6 gives 0.
            var rrule = new RRule()
            {
                Frequence = Humanizers.Standard.Enums.Frequence.Weekly,
                Interval = (schedule.Recurrence!.Count() / 7),
                ByDay = schedule.RecurrenceDays!.Split("/").Select(ToInt).Where(To).Select(e => (DayOfWeek)e).ToArray()
            };
            
            schedule.RRule = rrule;
            
            db.Update(schedule);

            // Saving per schedule keeps earlier conversions if cancellation stops the loop.
            await db.SaveChangesAsync(token);
        }
    }
}
