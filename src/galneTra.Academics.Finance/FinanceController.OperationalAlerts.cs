/*
 * Computes cohort-wide payment alert counts for staff. It first finds the account books of
 * students who have live fees or enrolment plans with invoices. For each book it sets all payments
 * against the positive invoices already due, and tallies three counts: unpaid students, due
 * invoices, and books with more than one such invoice. Each book costs two more database queries,
 * run one after another.
 */
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Academics.Finance;

public sealed partial class FinanceController : 
    ApiController<Payment, PaymentModel, PaymentCreateForm, PaymentUpdateForm, FinanceController>
{
    [HttpGet]
    [Route("operational_alerts")]
    public async Task<OperationalAlertsModel> OperationalAlertsAsync(
        [FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        // Captured once so that every account book is judged against the same instant.
        var utcNow = DateTimeOffset.UtcNow;
        // Midnight at the start of the current UTC day; invoices due later today count toward the
        // owed total but not toward paymentsDue.
        var today = utcNow.Date;

        // Of these values, only applicationId is used below, to scope the payment query.
        var (studentAccountId, applicationId, schoolId, (_, _, currency)) = await _finances.GetStaffContext(queryFilter, token);

        // 1. Get the account book associations for the cohort
        var accountBookIds = await _finances.Students(queryFilter)
            .Where(e => e.Fees.Any(v => v.DeletedOn == null) ||
                        e.Enrollments.Any(v => v.DeletedOn == null && v.Plan!.PaymentPlan!.Invoices.Any()))
            .Select(e => new
            {
                e.AccountBookId
            })
            .ToListAsync(token);

        int unpaidStudents = 0;
        int severeDebt = 0;
        int paymentsDue = 0;

        foreach (var id in accountBookIds)
        {
            // 3. Invoiced amounts due so far
            var financeService = _finances.Invoices(new QueryFilter { AccountBookId = id.AccountBookId });
            var invoices = await financeService
                .Where(e => e.DueOn <= utcNow)
                .Select(e => new
                { 
                    e.Amount, e.DueOn 
                })
                .ToListAsync(token);

            // A book with nothing due yet raises no alert, and its payments are never queried.
            if (invoices.Count == 0) continue;

            // 4. Total Paid Amount
            var paidAmount = await _finances.Payments(new QueryFilter { AccountBookId = id.AccountBookId }, applicationId)
                .Select(e => (decimal?)e.Amount.Value)
                .SumAsync(token) ?? 0;

            // ---- EVALUATE RULES ----

            // Rule C: Check Payments Due (invoices with a positive amount that remain unpaid)
            var invoicesDue = invoices
                .Where(e => e.Amount.Value > 0)
                .ToList();

            // Every payment on the book, whatever its date, is set against the positive invoices
            // due so far. Example: invoices of 100 and 50 are due and 120 is paid, so 120 < 150
            // flags the student.
            if (paidAmount < invoicesDue.Sum(e => e.Amount.Value))
            {
                unpaidStudents++;

                // This counts invoices, not students: the example book adds 2 if both invoices
                // fell due before today.
                paymentsDue += invoicesDue.Count(e => e.DueOn <= today);

                // More than one positive due invoice marks the book as severe debt, however small
                // the shortfall.
                if (invoicesDue.Count > 1) severeDebt++;
            }
        }

        return new OperationalAlertsModel
        {
            PaymentsDue = paymentsDue,
            SevereDebt = severeDebt,
            UnpaidStudents = unpaidStudents
        };
    }
}
