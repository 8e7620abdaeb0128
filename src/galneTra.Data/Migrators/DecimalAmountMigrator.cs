/*
 * Rewrites the money fields of invoice items, payments, salaries and paychecks so that each
 * carries the default currency, keeping the stored numeric amount. Invoice items also get Paid and
 * Outstanding Money values built from their separate amount columns. Each entity is updated and
 * saved on its own before the next one, so a failure midway leaves the earlier rows already
 * converted.
 */
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Migrators;

public class DecimalAmountMigrator(
    IFactory<DataContext> dbFactory,
    Factory factory) : BaseAPI(factory), IDataMigrator
{
    private readonly IFactory<DataContext> _dbFactory = dbFactory;

    public async Task Migrate(CancellationToken token)
    {
        await using var db = _dbFactory.New();
        db.ChangeTracker.AutoDetectChangesEnabled = true;
        // With NoTracking the loaded entities are detached, so each explicit Update call attaches
        // its entity and marks all of its properties modified for the save.
        db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
        var country = Default.Country;
        var currency = Default.Currency;
        foreach (var e in await db.Set<InvoiceItem>().ToListAsync(token))
        {
            e.Paid = new Money(e.PaidAmount, currency);
            e.Outstanding = new Money(e.OutstandingAmount, currency);

            // Invoice item and payment amounts are rebuilt with DateTimeOffset.MinValue as a third
            // argument, while salary and paycheck fields use the two-argument form.
            e.Amount = new Money(e.Amount.Amount, currency, DateTimeOffset.MinValue);
            db.Set<InvoiceItem>().Update(e);
            _ = await db.SaveChangesAsync(token);
        }

        foreach (var e in await db.Set<Payment>().ToListAsync(token))
        {
            e.Amount = new Money(e.Amount.Amount, currency, DateTimeOffset.MinValue);
            db.Set<Payment>().Update(e);
            _ = await db.SaveChangesAsync(token);
        }

        foreach (var e in await db.Set<Salary>().ToListAsync(token))
        {
            e.Base = new Money(e.Base.Amount, currency);
            db.Set<Salary>().Update(e);
            _ = await db.SaveChangesAsync(token);
        }

        foreach (var e in await db.Set<Paycheck>().ToListAsync(token))
        {
            e.Total = new Money(e.Total.Amount, currency);
            e.Base = new Money(e.Base.Amount, currency);
            e.ClaimAmount = new Money(e.ClaimAmount.Amount, currency);
            e.PartTimePay = new Money(e.PartTimePay.Amount, currency);
            db.Set<Paycheck>().Update(e);
            _ = await db.SaveChangesAsync(token);
        }
    }
}
