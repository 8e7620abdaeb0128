/*
 * Builds the controller's finance reports: statements, per-student invoice lists, balances per
 * payment plan or account book, outstanding debts, and enrollment and staff counts. The money
 * reports follow one path. A filter becomes an invoice query, often through StudentInvoices.
 * LoadAsync then loads those invoices with their payments and child invoices. Paid adds up what
 * was paid, ToMoney takes the currency and country from the first invoice amount, and ToModel or
 * ToStatement shape the result. The only shared state is the three services set once by the
 * constructor, and GetRecordsAsync relies on calling StatementBySchool before ByStudents.
 */
using System.Runtime.CompilerServices;
using galneTra.Academics.Models;
using galneTra.Academics.ViewModels;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Finance;

public sealed partial class FinanceController : ApiController<Payment, PaymentModel, PaymentCreateForm, PaymentUpdateForm, FinanceController>
{
    /// <summary>
    /// The factory goes to the base controller, which supplies _repository and Map used throughout;
    /// the three services are kept for the queries below.
    /// </summary>
    public FinanceController(Factory factory, FinanceService finances, IAccountBookService accountBooks, AcademicService academics) : base(factory)
    {
        _finances = finances;
        _accountBooks = accountBooks;
        _academics = academics;
    }

    private readonly AcademicService _academics;
    private readonly FinanceService _finances;
    private readonly IAccountBookService _accountBooks;
    /// <summary>The invoices of the filter: those of its account book, organization, campaign or student, and those of
    /// the students of its school or group.</summary>
    IQueryable<Invoice> StudentInvoices(QueryFilter queryFilter)
    {
        var invoices = _finances.Invoices(queryFilter);
        // A school or group cannot be matched on the invoice itself, so it is resolved through the
        // account books of the students who belong to it.
        if (queryFilter.SchoolId != null || queryFilter.GroupId != null)
        {
            // books stays an unexecuted query, so Contains below becomes a subquery in the same
            // database call rather than a list loaded into memory.
            var books = _finances.Students(queryFilter).Select(s => s.AccountBookId);
            invoices = invoices.Where(e => books.Contains(e.AccountBookId));
        }
        return invoices;
    }

    /// <summary>Loads the invoices with their book, plan and payments, the payments on their child invoices included: a
    /// plan's invoice once per student on the plan, as the student's copy (which takes the student's payments).</summary>
    static Task<List<Invoice>> LoadAsync(IQueryable<Invoice> invoices, CancellationToken token) => invoices
        .Where(e => e.ParentId != null || e.PaymentPlanId == null)
        .Include(e => e.AccountBook)
        .Include(e => e.PaymentPlan)
        .Include(e => e.Installments)
        .Include(e => e.Children).ThenInclude(e => e.Installments)
        .ToListAsync(token);

    /// <summary>What was paid on an invoice and on its child invoices.</summary>
    static decimal Paid(Invoice invoice) =>
        invoice.Installments.Concat(invoice.Children.SelectMany(e => e.Installments)).Sum(e => e.Amount?.Value ?? 0);

    /// <summary>
    /// The value is passed in, and only the currency and country come from the invoices; with no
    /// invoice carrying an amount, both fall back to their defaults.
    /// </summary>
    static MoneyModel ToMoney(decimal value, IEnumerable<Invoice> invoices)
    {
        var amount = invoices.Select(e => e.Amount).FirstOrDefault(e => e != null);
        return new MoneyModel { Value = value, Country = amount?.Country ?? default, Currency = amount?.Currency ?? default };
    }

    /// <summary>
    /// Map fills the common fields, then the name, paid amount, progress and installments are
    /// overwritten here from the loaded book, plan and child invoices. An invoice of 200 with 50
    /// paid across itself and its children gives an Advancement of 0.25; a missing or zero amount
    /// gives 0.
    /// </summary>
    InvoiceModel ToModel(Invoice invoice)
    {
        var model = Map<InvoiceModel>(invoice);
        var amount = invoice.Amount?.Value ?? 0;
        var paid = Paid(invoice);
        model.AccountBookName = invoice.AccountBook?.Name;
        model.PaymentPlanName = invoice.PaymentPlan?.Name;
        model.AmountPaid = ToMoney(paid, [invoice]);
        model.Advancement = amount > 0 ? (double)decimal.Clamp(paid / amount, 0, 1) : 0;
        // Installments lists the invoice's own payments followed by those of its children,
        // matching the sum Paid uses.
        model.Installments = [.. invoice.Installments.Concat(invoice.Children.SelectMany(e => e.Installments)).Select(Map<PaymentModel>)];
        return model;
    }

    /// <summary>
    /// Totals and progress cover the whole list, and StartOn and EndsOn are the earliest and latest
    /// due dates. Records are ordered by due date.
    /// </summary>
    FinancialStatement ToStatement(List<Invoice> invoices)
    {
        var amount = invoices.Sum(e => e.Amount?.Value ?? 0);
        var paid = invoices.Sum(Paid);
        return new FinancialStatement
        {
            Amount = ToMoney(amount, invoices),
            AmountPaid = ToMoney(paid, invoices),
            Advancement = amount > 0 ? (double)decimal.Clamp(paid / amount, 0, 1) : 0,
            StartOn = invoices.Min(e => e.DueOn),
            EndsOn = invoices.Max(e => e.DueOn),
            Records = [.. invoices.OrderBy(e => e.DueOn).Select(ToModel)]
        };
    }

    /// <summary>
    /// The campaign is looked up only when the filter names one; FirstAsync throws when no campaign
    /// has that id.
    /// </summary>
    public async Task<FinancialStatement> Statement([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var invoices = await LoadAsync(StudentInvoices(queryFilter), token);
        var statement = ToStatement(invoices);

        long? campaignId = queryFilter.CampaignId;
        // Without a campaign id, Campaign keeps whatever ToStatement left, which sets no campaign.
        if (campaignId != null)
            statement.Campaign = Map<Platform.ViewModels.Organizations.Campaigns.CampaignModel>(
                await _repository.Of<Platform.Models.Organizations.Campaigns.Campaign>(true).FirstAsync(e => e.Id == campaignId, token));
        return statement;
    }

    public async Task<FinancialStatement> StatementBySchool([FromQuery] QueryFilter queryFilter,CancellationToken token)
    {
        // The statement of every student of the school.
        var invoices = await LoadAsync(StudentInvoices(queryFilter), token);
        var statement = ToStatement(invoices);

        // The totals above come from every invoice the filter reaches; this step only adds the
        // school's details and uses its name as the statement name.
        long? schoolId = queryFilter.SchoolId;
        if (schoolId != null)
        {
            var school = await _repository.Of<School>(true).Include(e => e.Organization).FirstAsync(e => e.Id == schoolId, token);
            statement.School = Map<Academics.ViewModels.Schools.Forms.SchoolModel>(school);
            statement.Name = school.Name;
        }
        return statement;
    }

    /// <summary>
    /// The statement of the students who still owe (the school's, the group's or the student's): their invoices with a
    /// balance left, each with the student's name, number and phone, with the totals of these invoices and the school.
    /// </summary>
    [NonAction]
    public async Task<FinancialStatement> GetRecordsAsync(QueryFilter queryFilter, CancellationToken token)
    {
        // StatementBySchool supplies the school and the date range over all invoices, but its
        // Records and totals are then replaced. StartOn and EndsOn therefore still span invoices
        // that are dropped here.
        var statement = await StatementBySchool(queryFilter, token);
        // Passing excludeSolvents true and excludeInsolvents false keeps only invoices whose
        // amount exceeds what was paid.
        statement.Records = [.. await ByStudents(queryFilter, true, false, token).ToListAsync(token)];
        // Totals are recomputed over the kept records only. Invoices of 100 with 40 paid and 50
        // with 0 paid give 150 billed, 40 paid and an Advancement of about 0.27.
        decimal amount = statement.Records.Sum(e => e.Amount?.Value ?? 0), paid = statement.Records.Sum(e => e.AmountPaid?.Value ?? 0);
        var first = statement.Records.Select(e => e.Amount).FirstOrDefault(e => e != null);
        statement.Amount = new MoneyModel { Value = amount, Country = first?.Country ?? default, Currency = first?.Currency ?? default };
        statement.AmountPaid = new MoneyModel { Value = paid, Country = first?.Country ?? default, Currency = first?.Currency ?? default };
        statement.Advancement = amount > 0 ? (double)decimal.Clamp(paid / amount, 0, 1) : 0;
        return statement;
    }

    public async IAsyncEnumerable<InvoiceModel> ByStudents([FromQuery] QueryFilter queryFilter, 
                                                          [FromQueryCase("excludeSolvents")] bool excludeSolvents,
                                                          [FromQueryCase("excludeInsolvents")] bool excludeInsolvents,
                                                          [EnumeratorCancellation] CancellationToken token)
    {
        // Accounts are loaded with the students because the name, phone and email on each row come
        // from them.
        var students = await _finances.Students(queryFilter).Include(e => e.Account).ToListAsync(token);
        var books = students.Select(e => e.AccountBookId).ToHashSet();
        // School, group and student are cleared from the invoice filter because the students' book
        // set already narrows the invoices. The remaining filter fields still apply.
        var items = await LoadAsync(_finances.Invoices(new QueryFilter(queryFilter) { SchoolId = null, GroupId = null, StudentId = null })
            .Where(e => books.Contains(e.AccountBookId)), token);

        var values = items.Select(t =>
        {
            var model = ToModel(t);
            // Every loaded invoice's book came from this student list, so First finds a match;
            // when two students share a book, the first one in the list is used.
            var student = students.First(e => e.AccountBookId == t.AccountBookId);
            // This replaces the book name that ToModel set with the student's full name.
            model.AccountBookName = student.Account?.FullName;
            model.EntityNumber = student.Number;
            model.PhoneNumber = student.Account?.PhoneNumber;
            model.Email = student.Account?.Email;
            return model;
        }).ToList();

        // Only one exclusion flag set filters the list: excludeSolvents keeps invoices with a
        // positive balance, excludeInsolvents keeps those with zero or negative balance. Both set
        // or neither set returns every invoice, since the two filters together would leave
        // nothing.
        values = excludeSolvents is true && excludeInsolvents is false ? values.Where(t => t.Amount - t.AmountPaid > MoneyModel.Zero).ToList()
                               : excludeInsolvents is true && excludeSolvents is false
                                       ? values.Where(t => !(t.Amount - t.AmountPaid > MoneyModel.Zero)).ToList()
                                       : values;

        foreach (var value in values)
            yield return value;
    }

    /// <summary>
    /// Counts come from one grouped database query keyed on the group's name and number.
    /// </summary>
    public async IAsyncEnumerable<KeyValue<string, int>> Registrations([FromQuery] QueryFilter queryFilter,[EnumeratorCancellation] CancellationToken token)
    {
        // Enrollments per group, in the filter's campaign or else in the campaigns under way.
        var utcNow = DateTimeOffset.UtcNow;
        // The Id filter values are read as nullable longs so a missing filter can be tested for
        // null inside the query.
        long? schoolId = queryFilter.SchoolId, campaignId = queryFilter.CampaignId, groupId = queryFilter.GroupId;
        // With no campaign id, an enrollment counts when its campaign has started and has not
        // ended, and a campaign with no end date counts as still running.
        var query = from v in _repository.Of<Enrollment>(true)
                    where (schoolId == null || v.Group.Track.SchoolId == schoolId)
                          && (groupId == null || v.GroupId == groupId)
                          && (campaignId != null ? v.CampaignId == campaignId : v.Campaign.StartOn <= utcNow && (v.Campaign.EndsOn == null || v.Campaign.EndsOn >= utcNow))
                    group v by new { v.Group.Name, v.Group.Number } into g
                    select new
                    {
                       g.Key.Name,
                       g.Key.Number,
                       Total = g.Count()
                    };
        var groupTotals = await query.ToListAsync(token);
        
        foreach(var groupTotal in groupTotals)
           yield return new KeyValue<string, int>(groupTotal.Name ?? groupTotal.Number??string.Empty, groupTotal.Total);
    }
    /// <summary>
    /// Only the school is set, so this counts enrollments in the campaigns running now.
    /// </summary>
    public async IAsyncEnumerable<KeyValue<string, int>> EnrollsPerGroup(Id schoolId, [EnumeratorCancellation] CancellationToken token)
    {
        await foreach (var value in Registrations(new QueryFilter { SchoolId = schoolId }, token))
            yield return value;
    }

    public async IAsyncEnumerable<KeyValue<string, int>> StaffPerYear(Id schoolId,int numberOfYear, [EnumeratorCancellation] CancellationToken token)
    {
        // Staff of the school counted by the year they joined, the latest years first.
        // The dates are grouped here: stored as ticks, their year cannot be read in SQL.
        var joined = await _repository.Of<Platform.Models.Hr.Staff>(true).Where(v=> v.SchoolId== (long)schoolId).Select(v => v.CreatedOn).ToListAsync(token);
        // Years in which nobody joined have no group, so they never appear as a zero row.
        var yearTotals = from v in joined
                    group v by v.Year into g
                    orderby g.Key descending
                    select new
                    {
                        Year = g.Key,
                        Total=g.Count(),
                    };

        // The limit applies after the newest-first sort, so the result is the latest numberOfYear
        // years that have at least one join. A zero or negative count yields nothing.
        foreach (var yearTotal in yearTotals.Take(numberOfYear))
            yield return new KeyValue<string, int>(yearTotal.Year.ToString(), yearTotal.Total);
    }

    public async IAsyncEnumerable<KeyValue<string, BalanceModel>> Statements([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        // One balance per payment plan (the kind of fee: registration, tuition, transport...).
        var invoices = await LoadAsync(StudentInvoices(queryFilter), token);

        // Invoices without a plan are grouped under their account book name, so two books with the
        // same name fall into one group. Groups are returned in name order.
        foreach (var g in invoices.GroupBy(e => e.PaymentPlan?.Name ?? e.AccountBook?.Name ?? string.Empty).OrderBy(g => g.Key))
        {
            yield return new KeyValue<string, BalanceModel>(g.Key, new BalanceModel
            {
                Name = g.Key,
                Entity = EntityKind.Of<PaymentPlan>(),
                Total = ToMoney(g.Sum(e => e.Amount?.Value ?? 0), g),
                Paid = ToMoney(g.Sum(Paid), g),
            });
        }
    }

    public async Task<BalanceHierarchy> Breakdown([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        // The totals are taken over all loaded invoices, so they equal the sum of the levels only
        // when every invoice falls into some level, which the "Unknown" fallback ensures.
        var invoices = await LoadAsync(StudentInvoices(queryFilter), token);

        // One level per account book; the totals are taken over all invoices.
        var levels = invoices
            .GroupBy(i => i.AccountBook?.Name ?? i.AccountBook?.Number ?? "Unknown")
            .Select(g => new BalanceHierarchy
            {
                Name = g.Key,
                Entity = EntityKind.Of<AccountBook>(),
                Total = ToMoney(g.Sum(x => x.Amount?.Value ?? 0), g),
                Paid = ToMoney(g.Sum(Paid), g)
            });

        return new BalanceHierarchy
        {
            Total = ToMoney(invoices.Sum(i => i.Amount?.Value ?? 0), invoices),
            Paid = ToMoney(invoices.Sum(Paid), invoices),
            Children = [.. levels]
        };
    }

    public async IAsyncEnumerable<NamedValue<MoneyModel>> Debtors([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        // What is still owed on the invoices due so far, per payment plan.
        var utcNow = DateTimeOffset.UtcNow;
        // The due date is filtered before loading, so payments on invoices not yet due are not
        // counted against any plan.
        var invoices = await LoadAsync(StudentInvoices(queryFilter).Where(e => e.DueOn <= utcNow), token);

        // Invoices with no plan share one group with Id 0. A plan with 500 due and 300 paid
        // appears with a value of 200.
        var data = invoices.GroupBy(e => new { e.PaymentPlanId, Name = e.PaymentPlan?.Name ?? e.PaymentPlan?.Number })
            .Select(g => new NamedValue<MoneyModel>
            {
                Id = g.Key.PaymentPlanId ?? 0,
                Name = g.Key.Name,
                Value = ToMoney(g.Sum(e => e.Amount?.Value ?? 0) - g.Sum(Paid), g)
            });
        // Plans with nothing owed are removed, the rest are ranked by amount descending, and Index
        // records that rank starting at 0.
        foreach (var value in data.Where(v => v.Value.Value > 0).OrderByDescending(v => v.Value.Value).Select((v, i) => v with { Position = i }))
            yield return value;
    }

    /// <summary>
    /// Unlike the other balances, this one does not go through StudentInvoices, so only the
    /// campaign id limits the invoices.
    /// </summary>
    public async Task<BalanceModel> CollectionRate([FromQueryCase("campaignId")] Id campaignId, CancellationToken token)
    {
        // The invoiced and the collected amounts of one campaign.
        var invoices = await LoadAsync(_finances.Invoices(new QueryFilter { CampaignId = campaignId }), token);

        return new BalanceModel
        {
            Total = ToMoney(invoices.Sum(v => v.Amount?.Value ?? 0), invoices),
            Paid = ToMoney(invoices.Sum(Paid), invoices),
        };
    }
    public async Task<BalanceModel> Direct([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        // The balance of the first account book of the filter, counting its payments.
        var payments = await _finances.Payments(queryFilter, null).Include(e => e.AccountBook).Include(e => e.Invoice).ToListAsync(token);

        // Only the first group is returned, and null is returned when there are no payments. The
        // query has no ordering, so which book comes first follows the order of the loaded
        // payments.
        return payments.GroupBy(v => v.AccountBookId)
            .Select(g => new BalanceModel
            {
                Id = g.Key,
                Name = g.First().AccountBook?.Name,
                Entity = EntityKind.Of<AccountBook>(),
                Total = (MoneyModel)g.Select(x => x.Invoice).Where(x => x != null).Distinct().Sum(x => x!.Amount ?? Money.Zero),
                Paid = (MoneyModel)g.Sum(x => x.Amount ?? Money.Zero)
            })
            .FirstOrDefault();
    }

    public async Task<BalanceModel> Balance([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        // The balance of the first account book of the filter, counting its invoices.
        var invoices = await LoadAsync(StudentInvoices(queryFilter), token);

        // The first group in load order is returned, since the loaded invoices carry no ordering;
        // with no invoices the result is null.
        return (from v in invoices
                group v by v.AccountBookId into g
                select new BalanceModel
                {
                    Id = g.Key,
                    Name = g.First().AccountBook?.Name,
                    Entity = EntityKind.Of<AccountBook>(),
                    Total = ToMoney(g.Sum(x => x.Amount?.Value ?? 0), g),
                    Paid = ToMoney(g.Sum(Paid), g)
                }).FirstOrDefault();
    }

    /// <summary>
    /// The entity name and id resolve to an account book, and the balance covers that book's
    /// invoices.
    /// </summary>
    public async Task<BalanceModel> Overview(string entity, Id entityId, CancellationToken token)
    {
        // The entity's account book stands for the entity.
        var accountBookId = await _accountBooks.GetBook(new EntityKind(entity), entityId, token);
        var invoices = await LoadAsync(_finances.Invoices(new QueryFilter { AccountBookId = accountBookId }), token);

        return new BalanceModel
        {
            Id = accountBookId ?? 0,
            Entity = new EntityKind(entity),
            Total = ToMoney(invoices.Sum(v => v.Amount?.Value ?? 0), invoices),
            Paid = ToMoney(invoices.Sum(Paid), invoices),
        };
    }
}
