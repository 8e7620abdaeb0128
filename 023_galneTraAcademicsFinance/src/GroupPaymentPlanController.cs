using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.JsonPatch;

using galneTra.Academics.Models.Finance;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Security.Standard.Constants;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Academics.Models.Schools;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Academics.ViewModels.Finance;

namespace galneTra.Academics.Finance;

public class GroupPaymentPlanController(FinanceService finances, Platform.Standard.Constructs.Types.Factory factory) : ApiController<GroupPaymentPlan, GroupPaymentPlanModel, GroupPaymentPlanCreateForm,
    GroupPaymentPlanUpdateForm, GroupPaymentPlanController>(factory)
{
    readonly FinanceService _finances = finances;

    #region  UPDATERS

    public Task<IActionResult> Add(GroupPaymentPlanCreateForm form, CancellationToken token) => AddAsync(form, async entry =>
    {
        var paymentPlan = await this._repository.Of < PaymentPlan >(filter: true)
            .FirstOrDefaultAsync(e => e.Id == entry.PaymentPlanId, token);

        var group = await this._repository.Of<Group>(filter: true)
           .Where(e => e.Id == entry.GroupId)
           .Select(e => new { e.Name, Track = new { School = new { e.Track.School.OrganizationId } } })
           .FirstAsync(token);

        var campaign = paymentPlan?.CampaignId != null ?
            await this._repository.Of<Campaign>(filter: true).Where(e => e.Id == paymentPlan.CampaignId).Select(e => new { e.Name, e.OrganizationId }).FirstAsync(token) :
            entry.PaymentPlan != null ? await this._repository.Of<Campaign>(filter: true).Where(e => e.Id == entry.PaymentPlan.CampaignId).Select(e => new { e.Name, e.OrganizationId }).FirstAsync(token) :
            null;

        ArgumentNullException.ThrowIfNull(group, "GroupId");
        ArgumentNullException.ThrowIfNull(campaign, "campaign");

        if (group.Track.School.OrganizationId != campaign.OrganizationId)
        {
            return this.Error(string.Format(R.Must_belong_to_the_same_organization_, group.Name, campaign.Name));
        }

        if(paymentPlan == null)
        {
            if(entry.PaymentPlan == null)
            {
                return this.Error(R.Payment_plan_is_required_for_group_payment_plan_creation_);
            }

            await this._repository.Of<PaymentPlan>(filter: true)
            .AddAsync(entry.PaymentPlan, token)
            .Throw();
            entry.PaymentPlanId = entry.PaymentPlan.Id;

        }

        entry.PaymentPlan = null;

        return this.Ok;
    });

    #endregion

    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<GroupPaymentPlanUpdateForm> patchDocument, CancellationToken token) => UpdateAsync(id, patchDocument, async (entry, e) =>
    {
        if (await this._repository.Of<GroupPaymentPlan>(filter: true)
            .AnyAsync(e => e.PaymentPlan.CampaignId == entry.PaymentPlan.CampaignId &&
                           e.PaymentPlan.Name == entry.PaymentPlan.Name &&
                            e.Id != entry.Id, token))
        {
            return this.Error(R.Bill_with_same_name_exist_for_this_group);
        }

        return await this.OkAsync();
    });

    public Task<GroupPaymentPlanModel> Get(Id id, CancellationToken token) => GetAsync<GroupPaymentPlanModel>(id);

    [HttpGet("{id}/{groupId}/{campaignId}")]
    public async Task<GroupPaymentPlanModel> Get(Id id, [FromRoute] Id groupId, [FromRoute] Id campaignId, CancellationToken token) => await GetAsync<GroupPaymentPlanModel>(id);

    public Task<IActionResult> Delete(Id id, CancellationToken token) => DeleteAsync(id, async entry =>
    {
        if (await this._repository.Of<PaymentPlan>(filter: true)
            .AnyAsync(e => e.Id == entry.PaymentPlanId && e.Invoices.Any(i => (i.DeletedOn == null)), token))
        {
            return this.Error($"{string.Format(R.Depending__0_s_should_be_deleted_before_deleting__1_, R.ResourceManager.GetString("Invoice"), galneTra.Platform.Standard.Lang.ResourceManager.GetString("Invoice"))}");
        }

        return this.Ok;
    });
    async public Task<GroupPaymentPlanModel> Invoice([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var invoice = await _finances.ProcessInvoice((item, student) =>
        {

            item.Payments = item.Payments.Where(v => v.Id == queryFilter.PaymentId!).Cast<Payment?>() ?? [];

            return item;
        });

        if (invoice == null) return default!;

        var (amount, paid, balance) = invoice.PaymentPlan.Invoices.Aggregate(
                seed: (Amount: Money.Zero, Paid: Money.Zero, Balance: Money.Zero),
                (sum, v) => (
                    Amount: sum.Amount + v.Amount,
                    Paid: sum.Paid + v.Payments.Sum(e => e.Amount),
                    Balance: sum.Balance + (v.Amount - v.Payments.Sum(e => e.Amount))
                ));

        var (student, staff) = await (
            this._repository.Of<Student>(filter: false)
                .Where(e => e.Id == invoice!.Student.Id)
                .Select(e => new
                {
                    StudentId = e.Id,
                    StudentNumber = e.Student.Number,
                    OrganizationId = e.Student.OrganizationId,
                    StudentName = new { First = e.Student.Name.First, Other = e.Student.Name.Other, Family = e.Student.Name.Family },
                    Address = e.Student.Identity.Address,
                }).FirstAsync(token),

            this._repository.Of<Organization>(filter: false)
            .Where(e => e.Id == invoice!.Student.Id)
            .Select(e => new
            {
                OrganizationId = e.Id,
                OrganizationName = e.Name,
                Address = e.Details.Address,
                Currency = e.Details.Country.Currency
            }).FirstAsync(token)

        ).Throw();

        return new GroupPaymentPlanModel
        {
            Id = queryFilter.Id ?? 0,
            Group = new Platform.ViewModels.NameId
            {
                Id = queryFilter.GroupId,
            },
            Campaign = new Platform.ViewModels.NameId
            {
                Id = queryFilter.CampaignId,
            },
            PaymentPlan = new PaymentPlanModel(invoice.PaymentPlan!, paid)
            {
                StudentInvoice = new StudentInvoiceModel(invoice)
                {
                    Student = new StudentModel
                    {
                        StudentId = student.StudentId,
                        StudentFullName = student.StudentName.ToString()!,
                        Number = student.StudentNumber,
                        OrganizationId = student.OrganizationId,
                        Location = student.Address.Serialize()
                    },

                    Organization = new OrganizationModel
                    {
                        OrganizationId = staff.OrganizationId,
                        Name = staff.OrganizationName,
                        Location = staff.Address.Serialize(),
                        Currency = staff.Currency,
                    }
                },
                Amount = amount,
                Paid = paid,
                Balance = balance
            }
        };
    }

    async public IAsyncEnumerable<GroupPaymentPlanModel> Invoices([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        var utcNow = DateTimeOffset.UtcNow;

        var (student, _) = await (
            this._repository.Of<Student>(filter: false)
                .Where(e => e.Id == queryFilter.StudentId)
                .Where(e => e.Group == null || e.Group.Id == queryFilter.GroupId)
                .Where(e => e.Group == null || e.Group.Track.StartDate == null || e.Group.Track.StartDate <= utcNow)
                .Where(e => e.Group == null || e.Group.Track.EndDate == null || e.Group.Track.EndDate >= utcNow)
                .Select(e => new
                {
                    StudentId = e.Id,
                    OrganizationId = e.Student.OrganizationId,
                    OrganizationName = e.Student.Name,
                    Address = e.Student.Identity.Address,
                    Currency = e.Student.Country.Currency
                }).FirstAsync(token),

            this._repository.Of<Organization>(filter: false)
                .Where(e => e.Id == queryFilter.OrganizationId)
                .Select(e => ValueTuple.Create(e.Id, e.Name, e.Details.Address, e.Details.Country, e.Details.Country.Currency)).FirstAsync(token)

        ).Throw();

        var staff = await
            this._repository.Of<Group>(filter: false)
                .Where(e => e.Id == queryFilter.GroupId)
                .Where(e => e.Track.StartDate == null || e.Track.StartDate <= utcNow)
                .Where(e => e.Track.EndDate == null || e.Track.EndDate >= utcNow)
                .Select(e => new { e.Id, e.DeletedOn, e.Track })

                .FirstAsync(token).Throw();

        var invoices = await this._repository.Of<Student>(filter: false)
            .Where(e => e.Id == queryFilter.StudentId)
            .Where(e => e.Group == null || e.Group.Id == queryFilter.GroupId)
            .Where(e => e.Group == null || e.Group.Track.StartDate == null || e.Group.Track.StartDate <= utcNow)
            .Where(e => e.Group == null || e.Group.Track.EndDate == null || e.Group.Track.EndDate >= utcNow)
            .AsNoTracking()
            .SelectMany(e => e.Course.Program.Track.Group.Enrollments)
            .Select(e => new { e.Group, e.Campaign, e.Plan, e.Plan.PaymentPlan })
            .ToListAsync(token).Throw();

        var invoiceItems = await this._repository.Of<Invoice>()
            .Where(e => e.StudentId == queryFilter.StudentId)
            .Where(e => invoices.Any(v => v.Group.Id == e.GroupId && v.Plan.PaymentPlanId == e.PaymentPlanId))
            .AsNoTracking()
            .ToListAsync(token).Throw();

        foreach (var enrollment in invoices)
        {
            var items = invoiceItems.Where(e => e.PaymentPlanId == enrollment.Plan.PaymentPlanId && e.GroupId == enrollment.Group.Id).ToArray();

            var plan = new PaymentPlanModel(enrollment.PaymentPlan)
            {
                StudentInvoice = new StudentInvoiceModel()
                {
                    Student = new StudentModel
                    {
                        StudentId = student.StudentId,
                        StudentFullName = student.OrganizationName.ToString()!,
                        Number = student.OrganizationId,
                        OrganizationId = student.OrganizationId,
                        Location = student.Address.Serialize()
                    },

                    Organization = new OrganizationModel
                    {
                        OrganizationId = staff.Id,
                        Name = staff.Track.School.Name,
                        Location = staff.Track.School.Organization.Details.Address.FormalAddress(),
                        Currency = staff.Track.School.Organization.Details.Country.Currency,
                    }
                },
                Amount = items.Aggregate(Money.Zero, (sum, v) => sum + v.Amount),
                Paid = items.Aggregate(Money.Zero, (sum, v) => sum + v.Payments.Aggregate(Money.Zero, (sum, v) => sum + v.Amount)),
                Balance = items
                    .Aggregate(Money.Zero, (sum, v) => sum + v.Amount - v.Payments.Aggregate(Money.Zero, (sum, v) => sum + v.Amount))
            };

            var model = new GroupPaymentPlanModel
            {
                Id = enrollment.Plan.Id,
                Group = new Platform.ViewModels.NameId
                {
                    Id = enrollment.Group.Id,
                    Name = enrollment.Group.Name
                },
                Campaign = new Platform.ViewModels.NameId
                {
                    Id = enrollment.Campaign.Id,
                    Name = enrollment.Campaign.Name
                },
                PaymentPlan = plan
            };

            yield return model;
        }
    }

    async public IAsyncEnumerable<GroupPaymentPlanModel> Query([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        await foreach (var entity in this._repository.Of<GroupPaymentPlan>()
            .Where(e => e.DeletedOn == null)
            .Where(e => e.PaymentPlan.Invoices.Any(e => e.PaymentPlanId == null))
            .Where(e => e.PaymentPlanId == (queryFilter.PaymentPlanId ?? e.PaymentPlanId))
            .Pipe(e => this._accessDataSource == null ? e : this._accessDataSource(e))
            .Select(this._selector)
            .Pipe(e => queryFilter.LimitBy == -1 ? e : e
                .Skip(queryFilter.LimitBy.HasValue && queryFilter.LimitBy > 0 ? (int)(queryFilter.Offset ?? 0) : 0)
                .Take(queryFilter.LimitBy.HasValue && queryFilter.LimitBy > 0 ? (int)queryFilter.LimitBy.Value : this.AppSettings.PageSize))
            .AsAsyncEnumerable())
        {
            foreach (PaymentPlanModel plan in entity.PaymentPlan.Pipe(PaymentPlanModel.From).ToEnumerable())
            {
                var model = new GroupPaymentPlanModel
                {
                    Id = entity.Id,
                };
                yield return model;
            }
        }
    }
}
