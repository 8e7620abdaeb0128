/*
 * Streams one debt summary per student who has invoices due by now, for the organization resolved
 * from the query filter. It first finds the caller's staff account book in that organization, then
 * loads students with an undeleted fee or an undeleted enrollment whose payment plan has invoices.
 * For each student it loads the overdue invoices, attaches their positive payments as
 * installments, and totals billed and paid amounts. Students are then kept or skipped by solvency
 * according to the two flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Finance;

public sealed partial class FinanceController : ApiController<Payment, PaymentModel, PaymentCreateForm, PaymentUpdateForm, FinanceController>
{
    [HttpGet, Route("defaulters")]
    public IAsyncEnumerable<InvoiceModel> ListInvoiceDefaulters(
            [FromQuery] QueryFilter odataFilter = null, bool excludeSolvents = false, bool excludeInsolvents = false,
            CancellationToken token = default)
    {
        // The local iterator carries the EnumeratorCancellation token, so a token passed through
        // WithCancellation also reaches the queries.
        return ListInvoiceDefaultersAction(odataFilter, excludeSolvents, excludeInsolvents, token);
        async IAsyncEnumerable<InvoiceModel> ListInvoiceDefaultersAction(QueryFilter queryFilter, bool excludeSolvents, bool excludeInsolvents, [EnumeratorCancellation] CancellationToken token)
        {
            // Captured once so every student is measured against the same cutoff.
            var utcNow = DateTimeOffset.UtcNow;
            var organizationId = await _academics.GetOrganizationId(queryFilter, token);
            // If the caller has no staff record in this organization, this is the default value.
            var accountBookId = await _repository.Of<Staff>(true).Where(e => e.AccountId == _account.Id && e.OrganizationId == organizationId).Select(e => e.AccountBookId).FirstOrDefaultAsync(token);
            var defaultersStudents = await _finances.Students(queryFilter).Where(e => e.Fees.Any(v => v.DeletedOn == null) || e.Enrollments.Any(v => v.DeletedOn == null && v.Plan.PaymentPlan.Invoices.Any())).ToListAsync(token);
            foreach (var student in defaultersStudents)
            {
                // StudentId is cleared so the invoices are selected by the student's account book
                // alone.
                var invoices = await _finances.Invoices(new QueryFilter
                {
                    AccountBookId = student.AccountBookId,
                    StudentId = null
                }).Where(e => e.DueOn <= utcNow).ToListAsync(token);

                // Students with no invoices due by the cutoff yield nothing.
                if (invoices.Any())
                {
                    // Only payments with a positive amount count toward the amount paid.
                    foreach (var invoice in invoices!)
                        invoice.Installments = (await _finances.Payments(invoice.Id, student.AccountBookId, accountBookId, token)).Where(p => p.Amount.Value > 0).ToObservableHashSet();

                    var model = new InvoiceModel();
                    model.AccountBookName = student.Account.FullName;
                    model.EntityNumber = student.Number;
                    model.PhoneNumber = student.Account.Address?.Phone;
                    model.Email = student.Account.Address?.Email;
                    model.Address = student.Account.Address?.ToString();
                    model.Amount = Map<MoneyModel>(invoices!.Sum(e => e.Amount));
                    model.AmountPaid = (MoneyModel)invoices!.Sum(e => e.Installments.Sum(p => p.Amount));
                    // Earliest non-null due date, converted to local time.
                    model.DueOn = invoices!.Where(e => e.DueOn != null).OrderBy(e => e.DueOn).Select(e => e.DueOn).FirstOrDefault()?.LocalDateTime;
                    // Paid fraction, clamped to 0..1: 50 paid of 200 gives 0.25, and 250 paid
                    // gives 1. A zero total gives 0 without dividing.
                    model.Advancement = model.Amount > MoneyModel.Zero ? (double)decimal.Clamp(model.AmountPaid!.Value / model.Amount!.Value, 0, 1) : (double)0;
                    // A positive amount due counts as insolvent, and zero or less counts as
                    // solvent.
                    if (model.AmountDue > MoneyModel.Zero && excludeInsolvents || (Money)model.AmountDue <= Money.Zero && excludeSolvents)
                        continue;
                    yield return model;
                }
            }
        }
    }
}
