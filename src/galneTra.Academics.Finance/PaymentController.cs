/*
 * Handles payment entries over an API: validating creation and deletion, reading single payments,
 * and building reports. Add and Delete pass callbacks to the base AddAsync and DeleteAsync, and
 * each callback returns either an error result or Ok. Add books the payment into the caller's
 * staff account book and may link it to an invoice, creating a per-book copy of that invoice when
 * needed. Delete is refused while a pending transfer still contains the payment. Labels and the
 * report endpoints build their queries through FinanceService.Payments, then group or stream the
 * rows.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.API;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Finance;

/// <summary>
/// Abstract, so a concrete subclass supplies the hosting and routing; the base controller provides
/// _repository, _account, _authz, mapping and the Add/Delete/Get helpers used below.
/// </summary>
public abstract class PaymentController : galneTra.Platform.API.ApiController<
    galneTra.Platform.Models.Finance.Payments.Payment,
    galneTra.Platform.ViewModels.Finance.PaymentModel,
    galneTra.Platform.ViewModels.Finance.PaymentCreateForm,
    galneTra.Platform.ViewModels.Finance.PaymentUpdateForm,
    PaymentController>
{
    /// <summary>
    /// Resolves a staff member's own account book and answers account book hierarchy questions for
    /// Add.
    /// </summary>
    readonly galneTra.Platform.Models.Finance.Definitions.IAccountBookService _accountBooks;
    /// <summary>
    /// Builds the filtered payment queries used by Labels and the report endpoints.
    /// </summary>
    readonly FinanceService _finances;

    protected PaymentController(FinanceService finances,
                                galneTra.Platform.Models.Finance.Definitions.IAccountBookService accountBooks,
                                galneTra.Platform.Standard.Constructs.Types.Factory factory) : base(factory)
    {
        _finances = finances;
        _accountBooks = accountBooks;
    }

    public async Task<IActionResult> Add(PaymentCreateForm form,
                                         CancellationToken token) => await AddAsync(form, async entry =>
    {
        // GetValueOrDefault makes a null PaidOn and an explicit default value both fall back to
        // the current UTC time.
        if (entry.PaidOn.GetValueOrDefault() == default)
        {
            entry.PaidOn = DateTimeOffset.UtcNow;
        }
        var accountId = _account.Id;
        // Read before entry.AccountBookId is overwritten at the staff book step, because the
        // submitted book is the target the payment is for. FirstAsync throws if no book has that
        // id.
        var targetAccountBook = await _repository.Of<AccountBook>(true)
            .Where(e => e.Id == entry.AccountBookId)
            .Select(e => new { e.Id, e.Name, e.AcceptsPayments, e.OrganizationId })
            .FirstAsync(token);

        // The caller must be staff in the target book's organization; FirstAsync throws otherwise.
        var staffBookAccount = await (from staff in _repository.Of<galneTra.Platform.Models.Hr.Staff>(true)
                                      where staff.AccountId == accountId && staff.OrganizationId == targetAccountBook.OrganizationId
                                      select new { staff.Id, staff.OrganizationId }).FirstAsync(token);

        // From here the payment is recorded in the caller's staff book, while targetAccountBook
        // keeps the submitted book for the invoice checks.
        var staffBook = await _accountBooks.GetStaffBook(staffBookAccount.Id, token);
        entry.AccountBookId = staffBook.Id;

        // The filtered Include loads only certain installments. It keeps those on the target book
        // and those on a direct child of it. Because && binds tighter than ||, the third case
        // keeps installments on the staff book only when their invoice sits on the target book.
        var invoice = (await _repository.Of<Invoice>(true)
            .Include(e => e.Installments.Where(v => v.AccountBookId == targetAccountBook.Id || v.AccountBook!.ParentId == targetAccountBook.Id || v.Invoice!.AccountBookId == targetAccountBook.Id && v.AccountBookId == staffBook.Id))
            .ThenInclude(e => e.AccountBook)
            .Include(e => e.AccountBook!)
            .FirstOrDefaultAsync(e => e.Id == entry.InvoiceId, token));

        // An unknown invoice id is cleared rather than rejected, so the payment goes on without an
        // invoice and only the zero check below applies.
        if (invoice is null)
        {
            entry.InvoiceId = null;
        }
        else
        {
            if (invoice.AccountBook.OrganizationId != targetAccountBook.OrganizationId)
            {
                return Error(string.Format(Lang.The__0__and__1__must_belong_to_the_same_organization_, "Invoice", "Staff"));
            }

            // IsChild receives the invoice book's organization id and the target book id, and a
            // false answer rejects the payment.
            var added = await _accountBooks.IsChild(invoice.AccountBook.OrganizationId, targetAccountBook.Id, token);
            if (!added)
            {
                return Error(Lang.The_invoice_account_book_must_be_a_child_of_the_payment_account_book_);
            }

            // Looks for an existing copy of the invoice on the target book. The copy shares the
            // same root: the invoice's parent if it has one, otherwise the invoice itself.
            var item = await (from e in _repository.Of<Invoice>(true).Include(e => e.Installments).ThenInclude(e => e.AccountBook)
                              where e.ParentId == (invoice.ParentId ?? invoice.Id) && e.AccountBookId == targetAccountBook.Id
                              select e).FirstOrDefaultAsync(token);

            // A copy is made only when none exists and the invoice belongs to a payment plan.
            // Without a plan, the payment links to the original invoice.
            if (item is null && invoice.PaymentPlanId is not null)
            {
                // The copy keeps the scalar fields and gets no number, navigations, children,
                // installments or lines. It also gets its own amount object instead of the
                // source's instance.
                item = Map<Invoice>(invoice);
                item.AccountBookId = targetAccountBook.Id;
                item.ParentId = invoice.Id;
                item.Number = null;
                item.AccountBook = null;
                item.PaymentPlan = null;
                item.Parent = null;
                item.Children.Clear();
                item.Installments.Clear();
                item.Lines.Clear();
                item.Amount = new() { Value = invoice.Amount.Value, Currency = invoice.Amount.Currency, Country = invoice.Amount.Country };

                await _repository.Of<Invoice>(true).AddAsync(item, token).Throw();
            }

            // Links to the target-book copy when one was found or created, else to the original
            // invoice.
            entry.InvoiceId = item?.Id ?? invoice.Id;
            entry.Name = invoice.Name;
            entry.Description = $"{Lang.Invoice} {invoice.Name} {R.For.ToLower()} {targetAccountBook.Name}";

            // The balance is taken on the linked invoice, scoped to the target and staff books.
            // For example, with a balance of 500, an amount of 600 is rejected and 500 passes.
            if (entry.Amount > (item ?? invoice).Balance(targetAccountBook.Id, staffBook.Id))
            {
                return Error(R.InstallmentService_Can_not_pay_more_than_fee_amount);
            }

            // With an invoice, zero and negative amounts are both rejected.
            if (entry.Amount <= 0)
            {
                return Error(Lang.Payment_amount_must_be_greater_than_zero_);
            }
        }

        // Without an invoice, only exactly zero is rejected, so negative amounts pass here.
        if (entry.Amount == 0)
        {
            return Error(R.TreasuryService_Transaction_can_t_be_zero);
        }

        return Ok;
    });

    /// <summary>
    /// The write permission check is skipped only when the caller is staff in the book's
    /// organization and the payment sits in that staff member's own book. Any other caller needs
    /// write access to payments in the organization.
    /// </summary>
    public Task<IActionResult> Delete(Id id,
                                      CancellationToken token) => DeleteAsync(id, async entry =>
    {
        var accountId = _account.Id;
        var utcNow = DateTimeOffset.UtcNow;
        var accountBook = await (from e in _repository.Of<AccountBook>(true)
                                 where e.Id == entry.AccountBookId
                                 select new { e.Id, e.OrganizationId }).FirstAsync(token);

        var staff = await (from e in _repository.Of<galneTra.Platform.Models.Hr.Staff>(true)
                           where e.AccountId == accountId && e.OrganizationId == accountBook.OrganizationId
                           select new { e.Id, e.AccountBookId, e.AccountId, e.OrganizationId }).FirstOrDefaultAsync(token);

        if (staff is null || staff.AccountId != accountId || staff.AccountBookId != entry.AccountBookId)
        {
            await _authz.EnsureCanWrite<Payment>(accountBook.OrganizationId, token: token);
        }

        // Pending transfers out of the payment's book whose StartOn and EndsOn are each either
        // unset or later than now.
        var query = _repository.Of<PaymentTransfer>(true)
            .Include(e => e.Target)
            .Where(e => e.SourceId == entry.AccountBookId && e.Operation.State == ActionState.Pending
                        && (e.Operation.StartOn == default || e.Operation.StartOn > utcNow)
                        && (e.Operation.EndsOn == default || e.Operation.EndsOn > utcNow));

        // Any such transfer whose items include this payment blocks deletion; the newest one is
        // named in the error with its target book.
        var transfer = await query.Where(e => e.Items.Any(e => e.Id == entry.Id))
            .OrderByDescending(e => e.CreatedOn)
            .FirstOrDefaultAsync(token);

        if (transfer is not null)
        {
            return Error(string.Format(galneTra.Academics.ViewModels.Resources.R.There_is_already_an_unprocessed_bank_transfer_for_payment__0__to__1__, entry.Name, transfer.Target.Name));
        }
        return Ok;
    });

    public Task<PaymentModel> Get(Id id, CancellationToken token) => GetAsync<PaymentModel>(id);

    public Task<IActionResult> NextNumber(CancellationToken token) => NextNumberAsync();

    public Task<IActionResult> NumberExist(string number, CancellationToken token) => NumberExistAsync(number);

    /// <summary>
    /// Returns the distinct, non-empty payment numbers in the organization, for use as labels.
    /// </summary>
    public async Task<string[]> Labels(Id organizationId,
                                       [FromQueryCase("excludeExpenses")] bool? excludeExpenses,
                                       [FromQueryCase("excludeIncomes")] bool? excludeIncomes,
                                       CancellationToken token) => await Labels(e => e.Number, organizationId, excludeExpenses, excludeIncomes, token);

    /// <summary>
    /// The label expression selects the column to collect. A null flag counts as false.
    /// excludeExpenses keeps amounts of zero or more and excludeIncomes keeps zero or less, so both
    /// together leave only zero amounts.
    /// </summary>
    async Task<string[]> Labels(Expression<Func<Payment, string?>> label, long? organizationId, bool? excludeExpenses, bool? excludeIncomes, CancellationToken token)
    {
        await _authz.EnsureCanRead<Payment>(organizationId, token: token);

        var query = _finances.Payments(e => e.OrganizationId = organizationId);
        if (excludeExpenses ?? false) query = query.Where(e => e.Amount!.Value >= 0);
        if (excludeIncomes ?? false) query = query.Where(e => e.Amount!.Value <= 0);

        return (await query.Select(label).Where(e => e != null && e != "").Distinct().ToArrayAsync(token))!;
    }

    public async Task<PaymentPlanModel> Invoice(Id id, CancellationToken token)
    {
        // FirstAsync throws for an unknown id, and the read permission is checked against the
        // payment book's organization after loading.
        var entity = await _repository.Of<Payment>(true).Include(e => e.AccountBook).Include(e => e.Invoice).ThenInclude(e => e!.PaymentPlan).FirstAsync(e => e.Id == (long)id, token);
        await _authz.EnsureCanRead<Payment>(entity.AccountBook!.OrganizationId, token: token);
        // The plan the payment's invoice belongs to; none for a payment outside a plan.
        return this.Map<PaymentPlanModel>(entity.Invoice?.PaymentPlan);
    }

    /// <summary>
    /// The second element of the student context's first item serves as the account book filter.
    /// Payments in the date range are then streamed as creation time and amount, ordered by
    /// creation and then by name.
    /// </summary>
    public async IAsyncEnumerable<KeyValue<DateTimeOffset, MoneyModel>> ByStudent([FromQuery] QueryFilter queryFilter,
                                                                                  [EnumeratorCancellation] CancellationToken token)
    {
        var context = await _finances.GetStudentContext(queryFilter.StudentId, token);
        var student = context.Item1;
        foreach (var payment in _finances.Payments(new QueryFilter
        {
            AccountBookId = student.Item2,
            StartOn = queryFilter.StartOn,
            EndsOn = queryFilter.EndsOn
        }, null).OrderBy(e => e.CreatedOn).ThenBy(e => e.Name))
        {
            yield return new(payment.CreatedOn, (MoneyModel)payment.Amount);
        }
    }

    /// <summary>
    /// Checks read access once for the filter's organization, then again for each item against the
    /// organization of its own account book.
    /// </summary>
    public async IAsyncEnumerable<PaymentModel> All([FromQueryCase("excludeQueued")] bool? excludeQueued,
                                                    [FromQuery] QueryFilter queryFilter,
                                                    [EnumeratorCancellation] CancellationToken token)
    {
        var organizationId = queryFilter.OrganizationId;
        await _authz.EnsureCanRead<Payment>(organizationId, token: token);

        await foreach (var value in _finances.Values(queryFilter))
        {
            long id = value.Id;
            // Payments and invoices are read as entities so the finance profile maps each to a PaymentModel.
            object item = value.IsPayment
                ? await _repository.Of<Payment>(true).Include(e => e.AccountBook).Include(e => e.Invoice).FirstOrDefaultAsync(e => e.Id == id, token)
                : await _repository.Of<Invoice>(true).Include(e => e.AccountBook).Include(e => e.PaymentPlan).FirstOrDefaultAsync(e => e.Id == id, token);

            // A value whose entity can't be loaded is skipped. For a non-payment value with a
            // nonzero id, a delete by that id on the invoice table runs first.
            if (item is null)
            {
                if (!value.IsPayment && id != default)
                {
                    await _repository.Of<Invoice>(true)
                        .Where(e => e.Id == id)
                        .ExecuteDeleteAsync(token);
                }

                continue;
            }
            else if ((excludeQueued ?? false) && item is Payment { State: ActionState.Queued })
            {
                continue;
            }

            await _authz.EnsureCanRead<Payment>(item is Payment payment ? payment.AccountBook!.OrganizationId : ((Invoice)item).AccountBook!.OrganizationId, token: token);
            yield return this.Map<PaymentModel>(item);
        }
    }

    public async Task<KeyValue<string, MoneyModel>[]> ByMethod([FromQuery] QueryFilter queryFilter,
                                                               CancellationToken token)
    {
        // The organization comes from the campaign, so the read check applies to the campaign's
        // organization.
        var organizationId = await GetOrganizationId<Campaign>(queryFilter.CampaignId);

        await _authz.EnsureCanRead<Payment>(organizationId, token: token);

        // Only positive amounts count. Each method's total is labelled with the currency and
        // country of one payment in its group, and methods are ordered by total, largest first.
        var list = await _finances.Payments(e => e.CampaignId = queryFilter.CampaignId)
            .Where(e => e.Amount.Value > 0)
            .GroupBy(e => e.Method)
            .Select(e => new
            {
                e.Key,
                Total = e.Sum(e => e.Amount.Value),
                First = e.Select(e => e.Amount.Country).FirstOrDefault(),
                Second = e.Select(e => e.Amount.Currency).FirstOrDefault()
            })
            .OrderByDescending(e => e.Total)
            .ToListAsync(token);

        // A method without a name falls back to its interpolated text, which is empty for a null
        // key.
        return list.Select(e => new KeyValue<string, MoneyModel>(e.Key?.GetName() ?? $"{e.Key}", new() { Value = e.Total, Currency = e.Second, Country = e.First })).ToArray();
    }

    public async IAsyncEnumerable<NamedValue<DateTimeOffset, decimal>> RecurringRevenue([FromQuery] QueryFilter queryFilter,
                                                                                        [EnumeratorCancellation] CancellationToken token)
    {
        DateTimeOffset startOn;
        TimeInterval freq;
        var organizationId = queryFilter.OrganizationId;
        // Defaults to monthly buckets starting twelve months back. An earlier start is clamped to
        // five years back, and the range always ends now.
        freq = queryFilter.Freq ?? TimeInterval.Monthly;
        startOn = queryFilter.StartOn ?? DateTimeOffset.UtcNow.AddMonths(-12);
        if (startOn <= DateTimeOffset.UtcNow.AddYears(-5))
        {
            startOn = DateTimeOffset.UtcNow.AddYears(-5);
        }
        var endsOn = DateTimeOffset.UtcNow;

        await _authz.EnsureCanRead<Payment>(organizationId, token: token);

        var payments = await _finances.Payments(e => e.OrganizationId = organizationId,
                    e => e.StartOn = startOn, e => e.EndsOn = endsOn)
            .OrderBy(e => e.CreatedOn)
            .Select(e => new
            {
                e.CreatedOn,
                e.Amount.Value
            })
            .ToListAsync(token);

        // Grouping happens in memory after the query, so an unsupported frequency throws only
        // after the payments are loaded. Bucket dates use a zero offset, and each sum adds both
        // positive and negative amounts.
        var result = freq switch
        {
            TimeInterval.Monthly => payments.GroupBy(e => (e.CreatedOn.Year, e.CreatedOn.Month, 1))
                .Select(g =>
                {
                    var createdOn = new DateTimeOffset(g.Key.Item1, g.Key.Item2, g.Key.Item3, default, default, default, default);
                    return new NamedValue<DateTimeOffset, decimal>(createdOn.ToString("MMM yy"), createdOn, g.Sum(v => v.Value));
                }),
            TimeInterval.Daily => payments.GroupBy(e => (e.CreatedOn.Year, e.CreatedOn.Month, e.CreatedOn.Day))
                .Select(g =>
                {
                    var createdOn = new DateTimeOffset(g.Key.Item1, g.Key.Item2, g.Key.Item3, default, default, default, default);
                    return new NamedValue<DateTimeOffset, decimal>(createdOn.ToString("dd MMM"), createdOn, g.Sum(v => v.Value));
                }),
            _ => throw new ArgumentOutOfRangeException(nameof(freq))
        };

        foreach (var value in result)
        {
            yield return value;
        }
    }

    public async IAsyncEnumerable<KeyValueTotal<string, decimal>> MonthlyExpectedCollected([FromQuery] QueryFilter queryFilter,
                                                                                           [EnumeratorCancellation] CancellationToken token)
    {
        var organizationId = queryFilter.OrganizationId;
        // Buckets by the first day of the PaidOn month rather than by creation time. The StartOn
        // and EndsOn range still goes to the payments query.
        var startOn = queryFilter.StartOn ?? queryFilter.StartOn ?? DateTimeOffset.UtcNow.AddMonths(-12);
        var endsOn = queryFilter.EndsOn ?? DateTimeOffset.UtcNow;

        await _authz.EnsureCanRead<Payment>(organizationId, token: token);
        var payments = (await _finances.Payments(e => e.OrganizationId = organizationId,
            e => e.StartOn = startOn, e => e.EndsOn = endsOn)
            .Select(e => (new
            {
                e.PaidOn,
                e.Amount.Value,
            }))
            .ToListAsync(token)).Select(e => new
            {
                Key = new DateTimeOffset(e.PaidOn?.Year ?? default, e.PaidOn?.Month ?? default, 1, default, default, default, default),
                e.Value,
            });

        // Each month splits its amounts by sign. For example, amounts 100, -40 and 60 give
        // Collected 160 and Uncollected -40. A zero amount falls in neither sum.
        var result = payments.GroupBy(e => e.Key)
            .Select(e => new
            {
                e.Key,
                Collected = payments.Where(v => v.Key == e.Key && (v.Value > default(decimal))).Sum(v => v.Value),
                Uncollected = payments.Where(v => v.Key == e.Key && (v.Value < default(decimal))).Sum(v => v.Value)
            });

        foreach (var item in result)
        {
            var createdOn = item.Key;
            // Uncollected is passed as the second argument and Collected as the third, under a
            // label of the month's abbreviation and two-digit year.
            yield return new(createdOn.ToString("MMM yy"), item.Uncollected, item.Collected);
        }
    }
}
