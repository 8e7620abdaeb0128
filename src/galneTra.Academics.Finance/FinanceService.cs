/*
 * Builds composable Entity Framework queries over invoices, payments and students from a
 * QueryFilter, and resolves the current account's student and staff context. The delegate
 * overloads each create a fresh QueryFilter, apply the delegates in order, and hand it to the core
 * Invoices, Payments or Students method, which adds one Where per set field. Those core methods
 * return unexecuted queries, so callers can keep composing; only the async methods run SQL. Values
 * merges payments and top-level invoices into one newest-first page of ids.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using galneTra.Academics.ViewModels;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.Academics.Finance;

public partial class FinanceService(Factory factory)
	: BaseAPI<Payment, FinanceService>(factory)
{
	#region Invoices
	/// <summary>
	/// Every action mutates the same filter, so when two set the same field the later one wins.
	/// </summary>
	public IQueryable<Invoice> Invoices(params Action<QueryFilter>[] queryFilterFuncs)
	{
		var queryFilter = new QueryFilter();
		foreach (var func in queryFilterFuncs)
			func(queryFilter);

		return Invoices(queryFilter);
	}

	/// <summary>
	/// The value each function returns is discarded; only its effect on the filter counts, which
	/// lets fluent or assigning lambdas be passed.
	/// </summary>
	public IQueryable<Invoice> Invoices<TProp>(params Func<QueryFilter, TProp>[] queryFilterFuncs)
	{
		var queryFilter = new QueryFilter();
		foreach (var func in queryFilterFuncs)
			func(queryFilter);

		return Invoices(queryFilter);
	}
	#endregion

	#region Payments
	public IQueryable<Payment> Payments<TProp>(params Func<QueryFilter, TProp>[] queryFilterFuncs)
	{
		var queryFilter = new QueryFilter();
		foreach (var func in queryFilterFuncs)
			func(queryFilter);

		// A null staff book means no restriction by who took the payment.
		return Payments(queryFilter, null);
	}

	/// <summary>
	/// queryFilterFunc runs after the search fields are copied, so it can override the period,
	/// paging or search text.
	/// </summary>
	public IQueryable<Payment> Payments(SearchFilter searchFilter, Action<QueryFilter> queryFilterFunc)
		=> Payments([
				 new(e =>
				 {
					 e.During(searchFilter.StartOn, searchFilter.EndsOn);
					 e.Skip = searchFilter.Skip;
					 e.Take = searchFilter.Take;
					 e.Search = searchFilter.Search;

					 queryFilterFunc(e);
				 }),
			]);

	public IQueryable<Payment> Payments(SearchFilter searchFilter)
			=> Payments([
					new(e =>
					{
						e.During(searchFilter.StartOn, searchFilter.EndsOn);
						e.Skip = searchFilter.Skip;
						e.Take = searchFilter.Take;
						e.Search = searchFilter.Search;
					}),
			]);

	public IQueryable<Payment> Payments(params Action<QueryFilter>[] queryFilterFuncs)
	{
		var queryFilter = new QueryFilter();
		foreach (var func in queryFilterFuncs)
			func(queryFilter);

		return Payments(queryFilter, null);
	}
	#endregion

	#region Totals
	/// <summary>
	/// Payments of one invoice and of its direct child invoices, limited to the given book and
	/// narrowed by the staff book, newest first; the rows are loaded into a hash set and then
	/// wrapped as an ObservableHashSet.
	/// </summary>
	public async Task<ObservableHashSet<Payment>> Payments(long invoiceId, long? accountBookId, long? staffAccountBookId, CancellationToken token)
	{
		var payments = await Payments(
				new()
				{
					AccountBookId = accountBookId,
				}, staffAccountBookId)
			.Where(e => e.InvoiceId == invoiceId || e.Invoice.ParentId == invoiceId)
			.OrderByDescending(e => e.CreatedOn)
			.ToHashSetAsync(token);

		return payments.ToObservableHashSet();
	}
	#endregion

	public async Task<(
		(long Id, long? AccountBookId, string Name, (long OrganizationId, Platform.Standard.Culture.Country Country, Platform.Standard.Culture.Currency Currency)) Student,
		(long Id, long? AccountBookId, (long Id, long? AccountBookId) Organization) Staff)>
		GetStudentContext(long? studentId, CancellationToken token)
	{
		// The current account is read once and captured by the staff query below.
		var accountId = _account.Id;

		// The nullable casts let an organization without culture settings project null instead of
		// failing the query.
		var student = await _repository.Of<Models.Schools.Student>(true)
			.Where(e => e.Id == studentId)
			.Select(e => new
			{
				e.Id,
				e.AccountBookId,
				Name = e.Account.FirstName + " " + e.Account.LastName,
				School = new 
				{ 
					e.School.OrganizationId,
					Organization = new
					{
						Id = e.School.OrganizationId,
						Setting = new 
						{
							Culture = new 
							{
								Country = (Platform.Standard.Culture.Country?)e.School.Organization.Setting.Culture.Country,
								Currency = (Platform.Standard.Culture.Currency?)e.School.Organization.Setting.Culture.Currency,
							}
						}
					}
				}
			})
			.FirstAsync(token);

		// Only the staff record of the current account within the student's organization is taken;
		// an unknown student fails FirstAsync above, which is reported as not found.
		var staff = await _repository.Of<Platform.Models.Hr.Staff>(true)
			.Where(e => e.AccountId == accountId
					&& e.OrganizationId == student.School.OrganizationId)
			.Select(e => new
			{
				e.Id,
				e.AccountBookId,
				Organization = new
				{
					Id = e.OrganizationId,
					e.Organization.AccountBookId,
				}
			})
			.FirstOrDefaultAsync(token);

		// Access is checked on the student's own book within the student's organization, after
		// both lookups, so a missing student fails before this check.
		var canReadBook = await _authz.CanRead<Platform.Models.Finance.Payments.AccountBook>(student.School.OrganizationId,
				student.AccountBookId, token);

		if (!canReadBook)
			throw new UnauthorizedAccessException();

		// A missing country or currency becomes the enum default; a missing staff record gives
		// zero ids and no books.
		return (
				Student: (
					student.Id,
					student.AccountBookId,
					student.Name,
					(
						student.School.OrganizationId,
						student.School.Organization.Setting.Culture.Country.GetValueOrDefault(),
						student.School.Organization.Setting.Culture.Currency.GetValueOrDefault()
					)),
				Staff: (
					staff?.Id ?? 0,
					staff?.AccountBookId,
					(
						staff?.Organization.Id ?? 0,
						staff?.Organization.AccountBookId
					)));
	}

	/// <summary>Invoices of the filter's account book (or its children), organization, campaign, plan and period.</summary>
	public IQueryable<Invoice> Invoices(QueryFilter queryFilter)
	{
		// The filter's fields are copied into locals, and each query condition reads these locals.
		long? accountBookId = queryFilter.AccountBookId, organizationId = queryFilter.OrganizationId, campaignId = queryFilter.CampaignId,
			invoiceId = queryFilter.InvoiceId, studentId = queryFilter.StudentId;
		DateTimeOffset? startOn = queryFilter.StartOn, endsOn = queryFilter.EndsOn;

		var query = _repository.Of<Invoice>(true).AsQueryable();
		if (studentId != null)
		{
			var students = _repository.Of<Models.Schools.Student>(true).AsQueryable();
			// A correlated subquery: an invoice is kept only when its book is the given student's
			// book; for example student 7 with book 30 keeps only invoices in book 30.
			query = query.Where(e => students.Any(s => s.Id == studentId && s.AccountBookId == e.AccountBookId));
		}
		if (accountBookId != null)
			query = query.Where(e => e.AccountBookId == accountBookId || e.AccountBook!.ParentId == accountBookId);
		if (organizationId != null)
			query = query.Where(e => e.AccountBook!.OrganizationId == organizationId);
		if (campaignId != null)
			query = query.Where(e => e.PaymentPlan!.CampaignId == campaignId);
		if (invoiceId != null)
			query = query.Where(e => e.Id == invoiceId);
		// Both period bounds are inclusive and compared to CreatedOn.
		if (startOn != null)
			query = query.Where(e => e.CreatedOn >= startOn);
		if (endsOn != null)
			query = query.Where(e => e.CreatedOn <= endsOn);
		// All set filters combine with AND; an empty filter returns every invoice.
		return query;
	}

	/// <summary>Payments of the filter's account book (or its children), organization, campaign, invoice and period;
	/// with a staff book, only the payments that book took for the filter's book.</summary>
	public IQueryable<Payment> Payments(QueryFilter queryFilter, long? staffAccountBookId)
	{
		long? accountBookId = queryFilter.AccountBookId, organizationId = queryFilter.OrganizationId, campaignId = queryFilter.CampaignId,
			invoiceId = queryFilter.InvoiceId, paymentId = queryFilter.PaymentId;
		DateTimeOffset? startOn = queryFilter.StartOn, endsOn = queryFilter.EndsOn;

		var query = _repository.Of<Payment>(true).AsQueryable();
		if (accountBookId != null)
			query = query.Where(e => e.AccountBookId == accountBookId || e.AccountBook!.ParentId == accountBookId
				|| e.Invoice!.AccountBookId == accountBookId && (staffAccountBookId == null || e.AccountBookId == staffAccountBookId));
		else if (staffAccountBookId != null)
			query = query.Where(e => e.AccountBookId == staffAccountBookId);
		if (organizationId != null)
			query = query.Where(e => e.AccountBook!.OrganizationId == organizationId);
		if (campaignId != null)
			query = query.Where(e => e.Invoice!.PaymentPlan!.CampaignId == campaignId);
		if (invoiceId != null)
			query = query.Where(e => e.InvoiceId == invoiceId);
		if (paymentId != null)
			query = query.Where(e => e.Id == paymentId);
		if (startOn != null)
			query = query.Where(e => e.CreatedOn >= startOn);
		if (endsOn != null)
			query = query.Where(e => e.CreatedOn <= endsOn);
		return query;
	}

	/// <summary>Students of the filter's school, organization, campaign, group or student.</summary>
	public IQueryable<Models.Schools.Student> Students(QueryFilter queryFilter)
	{
		long? schoolId = queryFilter.SchoolId, organizationId = queryFilter.OrganizationId, campaignId = queryFilter.CampaignId,
			groupId = queryFilter.GroupId, studentId = queryFilter.StudentId;

		var query = _repository.Of<Models.Schools.Student>(true).AsQueryable();
		if (studentId != null)
			query = query.Where(e => e.Id == studentId);
		if (schoolId != null)
			query = query.Where(e => e.SchoolId == schoolId);
		if (organizationId != null)
			query = query.Where(e => e.School!.OrganizationId == organizationId);
		// Campaign and group are separate Any conditions, so they may be met by two different
		// enrollments of the same student.
		if (campaignId != null)
			query = query.Where(e => e.Enrollments.Any(v => v.CampaignId == campaignId));
		if (groupId != null)
			query = query.Where(e => e.Enrollments.Any(v => v.GroupId == groupId));
		return query;
	}

	/// <summary>The current account's staff record in the filter's organization (or the organization of its school or
	/// campaign): its id, its book, and the organization with its book, country and currency.</summary>
	public async Task<(long Id, long? AccountBookId, long OrganizationId,
		(long? AccountBookId, Platform.Standard.Culture.Country Country, Platform.Standard.Culture.Currency Currency) Organization)>
		GetStaffContext(QueryFilter queryFilter, CancellationToken token)
	{
		var accountId = _account.Id;
		long? organizationId = queryFilter.OrganizationId, schoolId = queryFilter.SchoolId, campaignId = queryFilter.CampaignId;

		// The organization is taken from the filter, else from the school, else from the campaign;
		// an unknown school or campaign yields null, which leaves the staff query below
		// unrestricted by organization.
		organizationId ??= schoolId != null
			? await _repository.Of<Models.Schools.School>(true).Where(e => e.Id == schoolId).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token)
			: campaignId != null
				? await _repository.Of<Platform.Models.Organizations.Campaigns.Campaign>(true).Where(e => e.Id == campaignId).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token)
				: null;

		// Without an organization, any staff record of the account can be returned; having none at
		// all is reported as unauthorized.
		var staff = await _repository.Of<Platform.Models.Hr.Staff>(true)
			.Where(e => e.AccountId == accountId && (organizationId == null || e.OrganizationId == organizationId))
			.Select(e => new
			{
				e.Id,
				e.AccountBookId,
				e.OrganizationId,
				OrganizationAccountBookId = e.Organization.AccountBookId,
				Country = (Platform.Standard.Culture.Country?)e.Organization.Setting.Culture.Country,
				Currency = (Platform.Standard.Culture.Currency?)e.Organization.Setting.Culture.Currency,
			})
			.FirstOrDefaultAsync(token) ?? throw new UnauthorizedAccessException();

		// A missing country or currency becomes the enum default.
		return (staff.Id, staff.AccountBookId, staff.OrganizationId,
			(staff.OrganizationAccountBookId, staff.Country.GetValueOrDefault(), staff.Currency.GetValueOrDefault()));
	}

	/// <summary>The payments and the (parent) invoices of the filter, newest first, one page of them.</summary>
	public async IAsyncEnumerable<(long Id, bool IsPayment)> Values(QueryFilter queryFilter)
	{
		// The page bounds come from Normalize, not straight from the filter.
		var (skip, take) = Normalize(queryFilter.Skip, queryFilter.Take);
		// No staff book is passed, so payments are not narrowed by who took them.
		var payments = Payments(queryFilter, null).Select(e => new { e.Id, IsPayment = true, e.CreatedOn });
		// Child invoices are left out, so each invoice family appears once, by its parent.
		var invoices = Invoices(queryFilter).Where(e => e.ParentId == null).Select(e => new { e.Id, IsPayment = false, e.CreatedOn });

		// Concatenation, ordering and paging are composed into one query before streaming; the
		// IsPayment flag is what tells the two kinds apart, as the id alone names a row in one of
		// two tables.
		await foreach (var value in payments.Concat(invoices).OrderByDescending(e => e.CreatedOn).Skip(skip).Take(take).AsAsyncEnumerable())
			yield return (value.Id, value.IsPayment);
	}
}
