/*
 * Converts legacy decimal amounts into Money rows in four passes over one DataContext from the
 * injected factory: invoice items, then payments, then salaries, then paycheck totals. Each pass
 * loads the rows whose old value is non-zero, inserts a Money carrying that value, links the Money
 * to the row and sets the old value to zero. All Money rows share one country and currency, read
 * once at the start. Because converted rows end at zero, running Migrate again skips them.
 */
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using System.Globalization;

namespace galneTra.Data.Standard.Migrators
{
    public class DecimalAmountMigrator : BaseAPI, IDataMigrator
    {
        private readonly IFactory<DataContext> _dbFactory;

        public DecimalAmountMigrator(
            IFactory<DataContext> dbFactory,
            Factory factory)
            : base(factory)
        {
            _dbFactory = dbFactory;
        }


        public async Task Migrate(CancellationToken token)
        {
            using DataContext db = _dbFactory.New();

            (Country Country, Currency Currency) = CultureInfo.CurrentUICulture.Get();

            // Rows whose old amount is exactly zero are excluded. This covers both rows that were
            // already converted and amounts that really were zero, and neither is given a Money
            // here.
            List<InvoiceItem> invoiceItems = await db.Set<InvoiceItem>()
                .Where(e => e.OldAmount != decimal.Zero)
                .ToListAsync(token);

            foreach (InvoiceItem invoiceItem in invoiceItems)
            {
                Money money = new()
                {
                    Value = invoiceItem.OldAmount,
                    Country = Country,
                    Currency = Currency,
                };

                db.Set<Money>().Add(money);

                // The Money is saved on its own first, so its row is stored before the item refers
                // to it. If this save fails, the item keeps its old amount and no link.
                await db.SaveChangesAsync(token);

                invoiceItem.Amount = money;
                // The link and the zeroed old amount are saved together. That marks the item as
                // done, so a rerun will not create a second Money for it.
                invoiceItem.OldAmount = 0M;

                db.Set<InvoiceItem>().Update(invoiceItem);

                await db.SaveChangesAsync(token);
            }

            List<Payment> payments = await db.Set<Payment>()
                .Where(e => e.OldAmount != decimal.Zero)
                .ToListAsync(token);

            foreach (Payment payment in payments)
            {
                Money money = new()
                {
                    Value = payment.OldAmount,
                    Country = Country,
                    Currency = Currency,
                };

                db.Set<Money>().Add(money);

                await db.SaveChangesAsync(token);

                payment.Amount = money;
                payment.OldAmount = 0M;

                db.Set<Payment>().Update(payment);

                await db.SaveChangesAsync(token);

                // Only the payment pass clears tracking after each row. This detaches the saved
                // payment and its Money from the context before the next payment.
                db.ChangeTracker.Clear();
            }

            List<Platform.Models.Hr.Salary> salaries = await db.Set<Platform.Models.Hr.Salary>()
                .Where(e => e.OldAmount != decimal.Zero)
                .ToListAsync(token);

            foreach (Platform.Models.Hr.Salary item in salaries)
            {
                Money money = new()
                {
                    Value = item.OldAmount,
                    Country = Country,
                    Currency = Currency,
                };

                db.Set<Money>().Add(money);

                await db.SaveChangesAsync(token);

                item.Amount = money;
                item.OldAmount = 0;

                db.Set<Platform.Models.Hr.Salary>().Update(item);

                await db.SaveChangesAsync(token);
            }

            // Paychecks read OldTotal and write Total rather than Amount. Otherwise they follow
            // the same steps as the passes above.
            List<Platform.Models.Hr.Paycheck> paychecks = await db.Set<Platform.Models.Hr.Paycheck>()
                .Where(e => e.OldTotal != decimal.Zero)
                .ToListAsync(token);

            foreach (Platform.Models.Hr.Paycheck item in paychecks)
            {
                Money money = new()
                {
                    Value = item.OldTotal,
                    Country = Country,
                    Currency = Currency,
                };

                db.Set<Money>().Add(money);

                await db.SaveChangesAsync(token);

                item.Total = money;
                item.OldTotal = 0;

                db.Set<Platform.Models.Hr.Paycheck>().Update(item);

                await db.SaveChangesAsync(token);
            }
        }
    }
}
