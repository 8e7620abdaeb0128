/*
 * Counts account books with overdue debt into three age buckets. Candidate books belong to
 * students with an undeleted fee or an undeleted enrollment whose payment plan has invoices. For
 * each book, invoices already due are summed and compared with all payments on that book, and only
 * a book still short is aged by its oldest due date. Each book adds to at most one bucket, so the
 * counts are of books, not amounts.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Finance;

#region public
public sealed partial class FinanceController
{
    [HttpGet("debt_aging")]
    public async Task<DebtAgingModel> GetDebtAgingAsync(QueryFilter queryFilter, CancellationToken token = default)
    {
        // One timestamp serves both the due-date filter and the age calculation, so the two agree.
        var utcNow = DateTimeOffset.UtcNow;
        var staffContext = await _finances.GetStaffContext(queryFilter, token);

        var accountBookIds = await _finances.Students(queryFilter)
            .Where(e => e.Fees.Any(v => v.DeletedOn == null) ||
                e.Enrollments.Any(v => v.DeletedOn == null && v.Plan!.PaymentPlan!.Invoices.Any()))
            .Select(e => new AccountBookRef<long?>(e.AccountBookId))
            .ToListAsync(token);

        int bucket0To30 = 0, bucket30To60 = 0, bucket60Plus = 0;
        foreach (var bookRef in accountBookIds)
        {
            var unpaidInvoices = await _finances.Invoices(new QueryFilter { AccountBookId = bookRef.AccountBookId })
                .Where(e => e.DueOn <= utcNow)
                .Select(e => new DatedAmount<Money, DateTimeOffset?>(e.Amount, e.DueOn))
                .ToListAsync(token);

            if (!unpaidInvoices.Any())
                continue;

            // The nullable cast lets an empty payment set count as zero.
            var totalPayments = (await _finances.Payments(new QueryFilter { AccountBookId = bookRef.AccountBookId }, staffContext.Item2)
                .SumAsync(e => (decimal?)e.Amount.Value, token)).GetValueOrDefault();

            var unpaidTotal = unpaidInvoices.Sum(e => e.Amount.Value);
            // Payments are not matched to specific invoices: 500 due and 500 paid skips the book.
            if (totalPayments >= unpaidTotal)
                continue;

            var oldestUnpaidInvoice = unpaidInvoices
                .Where(e => e.DueOn != null)
                .OrderBy(e => e.DueOn)
                .Select(e => e.DueOn!.Value)
                .FirstOrDefault();

            if (oldestUnpaidInvoice == default)
                continue;

            var daysDifference = utcNow - oldestUnpaidInvoice;
            // Truncation drops partial days, so 30.9 days gives 30 and less than one day gives 0
            // and is skipped; checked throws on int overflow.
            var daysOverdue = checked((int)daysDifference.TotalDays);
            if (daysOverdue <= 0)
                continue;

            // 1 to 30 days goes in the first bucket, 31 to 60 in the second, and 61 or more in the
            // third.
            if (daysOverdue <= 30)
                bucket0To30++;
            else if (daysOverdue <= 60)
                bucket30To60++;
            else
                bucket60Plus++;
        }

        return new DebtAgingModel { Bucket0To30 = bucket0To30, Bucket30To60 = bucket30To60, Bucket60Plus = bucket60Plus };
    }
}
#endregion
