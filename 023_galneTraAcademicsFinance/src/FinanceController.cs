using System.Runtime.CompilerServices;
using galneTra.Academics.Models;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Events;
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
    public FinanceController(Factory factory, FinanceService finances, IAccountBookService accountBooks, AcademicService academics) : base(factory)
    {
        _finances = finances;
        _accountBooks = accountBooks;
        _academics = academics;
    }

    private readonly AcademicService _academics;
    private readonly FinanceService _finances;
    private readonly IAccountBookService _accountBooks;
    public async Task<FinancialStatement> Statement([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var groups = await _academics.StudentGroups.CodeNames(queryFilter.Predicate, token);

        // The group code and name come from an in-memory dictionary keyed by group id; groups
        // missing from it keep null for both.
        var query = from v in _finances.InvoiceItems.Where(queryFilter.Predicate)
                    group v by new
                    {
                        v.SchoolYearId,
                        v.Account,
                        v.GroupId,
                        GroupCode = groups.ContainsKey(v.GroupId) ? groups[v.GroupId].Code : null,
                        GroupName = groups.ContainsKey(v.GroupId) ? groups[v.GroupId].Name : null,
                        v.PaymentPlanId,
                        AccountBookCode = v.AccountBook == null ? null : v.AccountBook.Code,
                        v.AccountBookId
                    } into g
                    select new FinancialStatement
                    {
                        SchoolYearId = g.Key.SchoolYearId,
                        Account = g.Key.Account,
                        GroupId = g.Key.GroupId,
                        GroupCode = g.Key.GroupCode,
                        GroupName = g.Key.GroupName,
                        PaymentPlanId = g.Key.PaymentPlanId,
                        AccountBookId = g.Key.AccountBookId,
                        AccountBookCode = g.Key.AccountBookCode,
                        Invoices = g.Select(v => new InvoiceModel
                        {
                            Id = v.Id,
                            Reference = v.Reference,
                            Amount = v.Amount.Value,
                            Observation = v.Observation,
                            DueOn = v.DueOn,
                            Advancement = (double)v.Installments.Sum(x => x.Amount.Value),
                            Paid = v.Installments.Sum(x => x.Amount.Value),
                            PaidOn = v.Finished ? v.Installments.OrderBy(v => v.ConfirmedOn).Select(v => v.ConfirmedOn).LastOrDefault() : null,
                            StudentId = v.StudentId,
                            StudentPhotoId = v.Student.PhotoId,
                            StudentGender = v.Student.Gender,
                            StudentName = v.Student.Name,
                            StudentCode = v.Student.Code
                        })
                    };
        // Only the first statement group is returned; any other group matched by the filter is
        // discarded. An empty result gives null.
        return await query.FirstOrDefaultAsync(token);
    }


    public async Task<FinancialStatement> StatementBySchool([FromQuery] QueryFilter queryFilter,CancellationToken token)
    {
        // Grouping is by school, school year and account; as above, only the first group is
        // returned.
        var query =  _finances.InvoiceItems.Where(queryFilter.Predicate).GroupBy(t => new { t.Student.SchoolId, t.Student.School.Name, t.Account, t. SchoolYearId })
                .Select(g => new FinancialStatement
                {
                    SchoolYearId= g.Key.SchoolYearId,
                    Account =g.Key.Account,
                    SchoolId = g.Key.SchoolId,
                    SchoolName= g.Key.Name,
                    Invoices = g.Select(v => new InvoiceModel
                    {
                        Id = v.Id,
                        Reference = v.Reference,
                        Amount = v.Amount.Value,
                        Observation = v.Observation,
                        DueOn = v.DueOn,
                        Advancement = (double)v.Installments.Sum(x => x.Amount.Value),
                        Paid = v.Installments.Sum(x => x.Amount.Value),
                        PaidOn = v.Finished ? v.Installments.OrderBy(v => v.ConfirmedOn).Select(v => v.ConfirmedOn).LastOrDefault() : null,
                        StudentId = v.StudentId,
                        StudentPhotoId = v.Student.PhotoId,
                        StudentGender = v.Student.Gender,
                        StudentName = v.Student.Name,
                        StudentCode = v.Student.Code
                    }),
                });
        

        return await query.FirstOrDefaultAsync(token);
    }

    public async IAsyncEnumerable<InvoiceModel> ByStudents([FromQuery] QueryFilter queryFilter, 
                                                          [FromQueryCase("excludeSolvents")] bool excludeSolvents,
                                                          [FromQueryCase("excludeInsolvents")] bool excludeInsolvents,
                                                          [EnumeratorCancellation] CancellationToken token)
    {
        // Installments and their payment books are loaded eagerly because the projection below
        // runs in memory and reads them per invoice. The whole filtered set is materialised before
        // anything is yielded.
        var items = await _finances.InvoiceItems.Where(queryFilter.Predicate).
                                            Include(t=> t.Installments).
                                            ThenInclude(c=> c.PaymentBook).
                                            ToListAsync(token);

        var values = items.Select(t => new InvoiceModel
        {
            Id = t.Id,
            Reference = t.Reference,
            Amount = t.Amount.Value,
            Date = t.GeneratedOn,
            Observation = t.Observation,
            DueOn = t.DueOn,
            PriceId = t.PriceId,
            Discount = excludeSolvents || excludeInsolvents ? t.Discount?.Balance(queryFilter.Filter.From ?? AcademicDefaults.MIN_DATE, queryFilter.Filter.To).Value : default,
            Tax = excludeSolvents || excludeInsolvents ? t.Tax?.Compute(t.Amount.Value - (t.Discount?.Compute(t.Amount.Value) ?? 0))?.Value : default,
            Advancement = (double)t.Installments.Sum(x => x.Amount.Value),
            Paid = t.Installments.Sum(x => x.Amount.Value),
            Balance = t.Balance.Value,
            Contact = t.PaymentBook?.PhoneNumber,
            PaidOn = t.Finished ? t.Installments.OrderByDescending(v => v.ConfirmedOn).Select(v => v.ConfirmedOn).FirstOrDefault() : null,
            StudentId = t.StudentId,
            StudentPhotoId = t.Student.PhotoId,
            StudentGender = t.Student.Gender,
            StudentName = t.Student.Name,
            StudentCode = t.Student.Code,
            Account=t.Account,
            MatriculationDocumentId=t.MatriculationDocumentId,
            Installments = t.Installments.Select(v => new InstallmentModel
            { 
                Amount= v.Amount.Value,
                Code=v.Code,
                PaidOn= v.PaymentBook.PaidOn,
                PaymentMethod=v.PaymentBook.PaymentMethod,
                Receipt=v.PaymentBook.Receipt,
                ConfirmedOn=v.ConfirmedOn
            }).ToList()
        }).NotNull().ToList();        

        // Only one exclusion flag set filters the list: excludeSolvents keeps invoices with a
        // positive balance, excludeInsolvents keeps those with zero or negative balance. Both set
        // or neither set returns every invoice, since the two filters together would leave
        // nothing.
        values = excludeSolvents is true && excludeInsolvents is false ? values.Where(t => t.Balance > 0).ToList()
                               : excludeInsolvents is true && excludeSolvents is false
                                       ? values.Where(t => t.Balance <= 0).ToList()
                                       : values;

        foreach (var value in values)
            yield return value;
    }

    public async IAsyncEnumerable<KeyValue<string, int>> Registrations([FromQuery] QueryFilter queryFilter,[EnumeratorCancellation] CancellationToken token)
    {
        var

        query = from v in _academics.Registrations.Where(queryFilter.Predicate)
                 join y in _academics.SchoolYears.Where(v => queryFilter.Filter.SchoolYearId != null || v.IsActive) on v.SchoolYearId equals y.Id
                 group v by new { v.StudentGroup.Name, v.StudentGroup.Code } into g
                 select new
                 {
                    g.Key.Name,
                    g.Key.Code,
                    Total = g.Count()
                 };
        var club = await query.ToListAsync(token);
        
        foreach(var c in club)
           yield return new KeyValue<string, int>(c.Name ?? c.Code??string.Empty, c.Total);
    }
    public async IAsyncEnumerable<KeyValue<string, int>> EnrollsPerGroup(Id schoolId, [EnumeratorCancellation] CancellationToken token)
    {
        var

        query = from v in _academics.StudentGroups
                join y in _academics.SchoolYears.Where(v=>v.IsActive) on v.SchoolYearId equals y.Id
                join r in _academics.Registrations on new { StudentGroupId = v.Id, SchoolYearId=y.Id } equals new { r.StudentGroupId, r.SchoolYearId }
                where v.SchoolId==schoolId
                group r by new { v.Name, v.Code } into g
                select new
                {
                    g.Key.Name,
                    g.Key.Code,
                    Total = g.Count()
                };
        var club = await query.ToListAsync(token);

        foreach (var c in club)
            yield return new KeyValue<string, int>(c.Name ?? c.Code ?? string.Empty, c.Total);
    }

    public async IAsyncEnumerable<KeyValue<string, int>> StaffPerYear(Id schoolId,int numberOfYear, [EnumeratorCancellation] CancellationToken token)
    {
        var query = from v in _academics.Positions.Where(v=> v.SchoolId== schoolId)
                    join y in _academics.SchoolYears.Where(v => v.IsActive) on v.SchoolYearId equals y.Id
                    group v by y.Year into g
                    orderby g.Key descending
                    select new
                    {
                        Year = g.Key,
                        Total=g.Count(),
                    };
        var club = await query.ToListAsync(token);

        foreach (var c in club.Take(numberOfYear))
            yield return new KeyValue<string, int>(c.Year.ToString(), c.Total);
    }

    public async IAsyncEnumerable<KeyValue<string, BalanceModel>> Statements([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        var filter = new Dictionary<Id, string>
        {
            [10] = AccountOperation.RegistrationModel,   
            [11] = AccountOperation.TuitionModel,   
            [8] = AccountOperation.AdmissionModel,
            [64] = AccountOperation.TransportModel,
            [65] = AccountOperation.CanteenModel,
            [66] = AccountOperation.ExcursionModel,
            [68] = AccountOperation.BookstoreModel,
            [69] = AccountOperation.SpiritualRetreatModel

        };

        foreach (var tab in filter)
        {
            var

            query = from v in _academics.Invoices.Where(v=> v.AccountBookId== tab.Key).Where(queryFilter.Predicate)
                    join s in _academics.Students on v.StudentId equals s.Id
                    join r in _academics.Registrations on new { s.Id, v.SchoolYearId } equals new { Id=r.StudentId, r.SchoolYearId } into _r
                    from r in _r.DefaultIfEmpty()
                    join i in _finances.Installments on v.Id equals i.InvoiceId into _i
                    from x in _i.DefaultIfEmpty()
                    join y in _academics.SchoolYears on v.SchoolYearId equals y.Id
                    group new { v, x, r } by new { AccountBookId=v.AccountBookId??0, v.AccountBook, v.PaymentPlanId, v.PaymentPlan, v.SchoolYearId, y.Year, GroupId = r != null ? (Id?)r.StudentGroupId : null, r.StudentGroup } into g
                    orderby g.Key.Year
                    select new BalanceModel
                    {
                        // Paid sums over the left-joined installments, so an invoice with several
                        // installments repeats its amount once per installment inside Amount.
                        Amount = galneTra.Platform.ViewModels.Extensions.Sum(g.Select(m => new Money(m.v.Amount.Value))),
                        Paid = galneTra.Platform.ViewModels.Extensions.Sum(g.Select(m => new Money(m.x.Amount.Value))),
                        SchoolYearId = g.Key.SchoolYearId,
                        Year = g.Key.Year,
                        AccountBook = g.Key.AccountBook,
                        PaymentPlanId = g.Key.PaymentPlanId,
                        PaymentPlan = g.Key.PaymentPlan,
                        GroupId = g.Key.GroupId,
                        Group = g.Key.StudentGroup,
                    };
            var values = await query.ToListAsync(token);
            // Rows sharing an id are merged, and a merged row with no type takes the label of its
            // account book.
            yield return new KeyValue<string, BalanceModel>(tab.Value, galneTra.Platform.ViewModels.Extensions.MergeById(values, x => x.Id, (f, x) =>
              {
                  f.Type??=tab.Value;
              }));
        }

    }

    public async Task<BalanceHierarchy> Breakdown([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var invoices = await _finances.Invoices
            .Where(queryFilter.Predicate)
            .Include(i => i.AccountBook)
            .Include(i => i.Installments)
            .ToListAsync(token);

        var ids = invoices.Select(i => i.Id).ToHashSet();

        var payments = await _finances.Payments
            .Where(p => ids.Contains(p.InvoiceId))
            .Include(p => p.Book)
            .ThenInclude(v=>v.SchoolInvoice)
            .ToListAsync(token);      


        // Payments are totalled per invoice once here so the grouping below can look them up
        // without rescanning. Invoices with no payment count as zero paid.
        var paymentsByInvoice = payments
            .GroupBy(p => p.InvoiceId)
            .ToDictionary(
                g => g.Key,
                g => g.Sum(p => p.Amount.Value));

        var hierarchyQuery =
            from i in invoices
            let amount = i.Amount.Value
            let paid = paymentsByInvoice.TryGetValue(i.Id, out var v) ? v : decimal.Zero

            group new { amount, paid }
            by new
            {
                AccountBookName = i.AccountBook?.Name,
                AccountBookCode = i.AccountBook?.Code
            }
            into g

            let ab = g.Key.AccountBookName ?? g.Key.AccountBookCode ?? "Unknown"

            select new BalanceModel
            {
                Type = ab,
                Amount = g.Sum(x => x.amount),
                Paid = g.Sum(x => x.paid)
            };


        var result = hierarchyQuery.ToList();
        // Totals are taken over all invoices and all payments, not over the levels, so they stay
        // correct even if grouping keys collide.
        return new BalanceModel
        {
            Amount = invoices.Sum(i => i.Amount.Value),
            Paid = paymentsByInvoice.Values.Sum(),
            Levels = result
        };
    }

    public async IAsyncEnumerable<NamedValue<MoneyModel>> Debtors([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        var

        query = from v in _finances.Installments.Where(queryFilter.Predicate)
                join p in _finances.Payments on v.PaymentId equals p.Id into _p
                from p in _p.DefaultIfEmpty()
                join i in _finances.Invoices on v.InvoiceId equals i.Id
                join s in _academics.Students on p.StudentId equals s.Id
                group new { v, p } by new { i.PaymentPlan.Name, i.PaymentPlan.Code } into g
                select new NamedValue<MoneyModel>
                {
                    Title = g.Key.Name ?? g.Key.Code,
                    Data = galneTra.Platform.ViewModels.Extensions.Sum(g.Select(m => new Money(m.v.Amount.Value))),
                    Details = galneTra.Platform.ViewModels.Extensions.Sum(g.Select(m => m.p.Approved ? new Money(m.v.Amount.Value) : new Money()))
                };
        var data = await query.ToListAsync(token);
        // Plans with nothing owed are removed, the rest are ranked by amount descending, and Index
        // records that rank starting at 0.
        foreach (var value in data.Where(v => v.Data.Value > 0).OrderByDescending(v => v.Data.Value).Select((v, i) => v with { Index = i }))
            yield return value;
    }

    public async Task<BalanceModel> CollectionRate([FromQueryCase("campaignId")] Id campaignId, CancellationToken token)
    {
        // School years of the campaign bound both the invoiced and the collected amounts, so the
        // rate compares totals within one campaign.
        var schoolYears = await _academics.SchoolYears.Where(v => v.CampaignId == campaignId).ToListAsync();

        var ids = schoolYears.Select(v => v.Id).ToHashSet();

        var payments = await _finances.InvoiceItems.Where(v => ids.Contains(v.SchoolYearId)).ToListAsync(token);

        var items = await _finances.Installments.Where(v => ids.Contains(v.SchoolYearId)).ToListAsync(token);

        return new BalanceModel
        {
            Amount = payments.Sum(v => v.Amount ?? Money.Zero),
            Paid = items.Sum(v => v.Amount ?? Money.Zero),
        };
    }
    public async Task<BalanceModel> Direct([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var installments = await _finances.Installments.Where(queryFilter.Predicate).ToListAsync(token);

        // Groups are built in memory over installments, with a missing account book id folded to
        // 0. Amount adds the invoice amount once per installment, so an invoice paid in three
        // installments adds its amount three times.
        var grouped =
            from v in installments
            group new { v }
                  by new
                  {
                      AccountBookId = v.AccountBookId ?? 0,
                      v.Invoice.AccountBook,
                      v.GroupId,
                      v.Invoice.Student.StudentGroup
                  }
                  into g
            select new BalanceModel
            {
                AccountBookId = g.Key.AccountBookId,
                AccountBook = g.Key.AccountBook,
                GroupId = g.Key.GroupId,
                Group = g.Key.StudentGroup,
                Amount = g.Sum(x => x.v.Invoice.Amount ?? Money.Zero),
                Paid = g.Sum(x => x.v.Amount ?? Money.Zero)
            };


        // Each group gets a single level that copies itself, tagged with the group type. Only the
        // first group is returned.
        var result = grouped.Select(m => m with
        {
            Levels =
            [
                new BalanceModel(m) { Type = BalanceModel.GroupType}
            ]
        }).ToList();
                 
               
        return result.FirstOrDefault();
    }

    public async Task<BalanceModel> Balance([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var installments = await _finances.Installments.Where(queryFilter.Predicate).ToListAsync(token);

        var grouped =
            from v in installments
            group new { v }
                  by new
                  {
                      AccountBookId = v.AccountBookId ?? 0,
                      v.Invoice.AccountBook,
                      v.GroupId,
                      v.Invoice.Student.StudentGroup
                  }
                  into g
            select new
            {
                g.Key.AccountBookId,
                g.Key.AccountBook,

                g.Key.GroupId,
                g.Key.StudentGroup,
                invoices = g.Select(x => new
                                       {
                                           x.v.InvoiceId,
                                           Invoice = x.v.Invoice 
                                       })
                                       .Distinct()
                                       .ToList()
            };

        return (from v in grouped
        select new BalanceModel
        {
            AccountBookId = v.AccountBookId,
            AccountBook = v.AccountBook,
            GroupId = v.GroupId,
            Group = v.StudentGroup,
            Amount = v.invoices.Sum(x => x.Invoice.Amount ?? Money.Zero),
            Paid = v.invoices.Sum(x => x.Invoice.Installments.Sum(i => i.Amount ?? Money.Zero) ?? Money.Zero)
        }).FirstOrDefault();
    }

    public async Task<BalanceModel> Overview(string entity, Id entityId, CancellationToken token)
    {
        // Entity and id are turned into the same kind of filter the other endpoints take from the
        // query string.
        var queryFilter = new QueryFilter(entity, entityId);

        // Discounts are summed per payment plan over the invoice items of that plan, between the
        // filter start, or the minimum date when none is set, and the filter end.
        var paymentPlans = await _academics.PaymentPlans.
                           Where(queryFilter.Predicate).
                           Join(_finances.InvoiceItems,
                           ss => ss.Id,
                           ff => ff.PaymentPlanId,
                           (ss, ff) => new { ss.Id, Discount = ff.Discount.Balance(queryFilter.Filter.From ?? AcademicDefaults.MIN_DATE, queryFilter.Filter.To) }).
                           Join(_finances.PaymentPlans,
                           ss => ss.Id,
                           ff => ff.Id,
                           (ss, ff) => new { ff.Id, ff.Code, ff.Name, ss.Discount }).
                           GroupBy(v => new { v.Id, v.Name , v.Code}).
                           Select(v => new { v.Key.Id, v.Key.Name, v.Key.Code, Discount = v.Sum(v => v.Discount.Value) }).
                           ToListAsync(token);

        // Collected installment amounts are grouped per plan and student group, with missing
        // installment amounts taken as zero.
        var invoiceItems = await _finances.InvoiceItems.Where(queryFilter.Predicate).
                           Join(_academics.StudentGroups,
                           ss => ss.Student.StudentGroupId,
                           ff => ff.Id, (ss, ff) => new { ss.Installments, ss.PaymentPlanId, PaymentPlanName = ss.PaymentPlan.Name, ss.PaymentPlan.Code, ss.Student.StudentGroupId, StudentGroupName = ff.Name }).
                           SelectMany(v => v.Installments.Select(i => new { v.PaymentPlanId, v.PaymentPlanName, v.Code, v.StudentGroupId, v.StudentGroupName, Amount = i.Amount ?? Money.Zero })).
                           GroupBy(v => new { v.PaymentPlanId, v.PaymentPlanName, v.Code, v.StudentGroupId, v.StudentGroupName }).
                           Select(v => new { v.Key.PaymentPlanId, v.Key.PaymentPlanName, v.Key.Code, v.Key.StudentGroupId, v.Key.StudentGroupName, Amount = v.Sum(v => v.Amount.Value) }).
                           ToListAsync(token);

        var paymentOrders = await _finances.Payments.Where(queryFilter.Predicate).
                            Join(_academics.Students,
                            ss => ss.Book.SchoolInvoice.StudentId,
                            ff => ff.Id,
                            (ss, ff) => new { ss.Amount, ss.Book.SchoolInvoice.PaymentPlan, ff.StudentGroup }).
                            GroupBy(v => new { v.PaymentPlan.Id, v.PaymentPlan.Name, v.PaymentPlan.Code, StudentGroupId = v.StudentGroup.Id, StudentGroupName = v.StudentGroup.Name }).
                            Select(v => new { v.Key.Id, v.Key.Name, v.Key.Code, v.Key.StudentGroupId, v.Key.StudentGroupName, Amount = v.Sum(v => v.Amount) }).
                            ToListAsync(token);

        return new BalanceModel
        {
            Amount = invoiceItems.Sum(v => v.Amount),
            Discount = paymentPlans.Sum(v => v.Discount ?? default),
            Paid = paymentOrders.Sum(v => v.Amount.Value),
            Levels = invoiceItems.Select(v => new BalanceModel
            {
                Amount = v.Amount,
                OrganizationalUnit = v.PaymentPlanName,
                OrganizationalUnitId = v.PaymentPlanId,
                Discount = paymentPlans.Where(m => m.Id == v.PaymentPlanId).Sum(v => v.Discount),
                Paid = paymentOrders.Where(m => m.Id == v.PaymentPlanId && m.StudentGroupId == v.StudentGroupId).Sum(v => v.Amount.Value)
            })
        };
    }
}
