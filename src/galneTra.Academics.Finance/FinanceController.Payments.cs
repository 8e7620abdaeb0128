/*
 * Lists the students in a campaign who owe money. For each student it sums the payments and the
 * already-due invoices on their account book, keeps only negative balances, orders them from
 * largest debt down and streams one page of them. Every balance is computed and held in memory
 * before filtering and paging, so the work grows with the number of students in the campaign.
 */
using System.Runtime.CompilerServices;
using galneTra.Academics.ViewModels;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Finance;


public sealed partial class FinanceController : ApiController<Payment, PaymentModel, PaymentCreateForm, PaymentUpdateForm, FinanceController>
{
    public async IAsyncEnumerable<NamedValue<MoneyModel>> Payments(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Taken once, so every student is judged against the same due-date cutoff.
        var utcNow = DateTimeOffset.UtcNow;


        var staffContext = await _finances.GetStaffContext(queryFilter, cancellationToken);
        var campaignId = (long?)queryFilter.CampaignId;

        var rows = new List<NamedValue<MoneyModel>>();

        // Only the id, account book and name are loaded, which is all the loop needs.
        var students = await _finances.Students(new QueryFilter { CampaignId = campaignId })
            .Select(e => new { e.Id, e.AccountBookId, Account = new { e.Account.FirstName, e.Account.LastName } })
            .ToListAsync(cancellationToken);

        foreach (var student in students)
        {

            var dueInvoices = await _finances.Invoices<Id?>(e => e.AccountBookId = student.AccountBookId)
                .Where(e => e.DueOn <= utcNow)
                .SumAsync(e => e.Amount.Value, cancellationToken);

            var totalPayments = await _finances.Payments<Id?>(e => e.AccountBookId = student.AccountBookId)
                .SumAsync(e => e.Amount.Value, cancellationToken);
            // The balance is payments minus due invoices; for example, 300 paid against 500 due
            // gives -200, which marks the student as owing.
            rows.Add(new(string.Concat(student.Account.FirstName, " ", student.Account.LastName), new MoneyModel
            {
                Value = totalPayments - dueInvoices,
                Currency = staffContext.Item4.Item3,
                Country = staffContext.Item4.Item2
            })
            {
                Id = student.Id
            });
        }

        // Zero or positive balances are dropped, and ascending order puts the largest debt first.
        // Position counts from 1 within the returned page, so with Skip 20 the first row still
        // gets 1.
        var data = rows.Where(e => e.Value.Value < 0).OrderBy(e => e.Value.Value)
            .Skip(queryFilter.Skip).Take(queryFilter.Take).Select((e, i) => e with { Position = i + 1 });

        foreach (var item in data)
            yield return item;      
    }
}
