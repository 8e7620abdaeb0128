/*
 * Serves invoice endpoints for the academics finance area: a per-student invoice listing with
 * payment progress, per-student totals, and creating, updating, deleting and querying invoices.
 * The student endpoints first resolve the student and a second context through GetStudentContext.
 * They then read invoices on the student's account book and payments across both books. Add places
 * plan invoices on the organization's own book and copies them to every accepted enrollee's book
 * with ParentId set. Update blocks amount changes once a payment exists, and Delete blocks removal
 * while undeleted payments exist and soft-deletes unpaid copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using galneTra.Academics.Models;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Security.Standard;

using Humanizer;

using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Finance
{
    /// <summary>
    /// Generic API base supplies AddAsync, UpdateAsync, DeleteAsync, GetAsync, Map, Cached,
    /// _repository and _authz, which the actions below wrap with invoice-specific checks.
    /// </summary>
    public class InvoiceController : ApiController<Invoice, InvoiceModel, InvoiceCreateForm, InvoiceUpdateForm, InvoiceController>
    {
        private readonly AcademicService _academics;
        /// <summary>
        /// Used only by Add, to check that a form's account book sits under the invoice's
        /// organization.
        /// </summary>
        private readonly IAccountBookService _accountBooks;
        private readonly FinanceService _finances;

        public InvoiceController(FinanceService finances, AcademicService academics, IAccountBookService accountBooks, Factory factory) : base(factory)
        {
            _finances = finances;
            _academics = academics;
            _accountBooks = accountBooks;
        }

        /// <summary>
        /// Streams the student's invoices with the latest due date first. Each invoice costs one
        /// payment query, plus one name lookup per payment creator that Cached does not already
        /// return.
        /// </summary>
        public async IAsyncEnumerable<InvoiceModel> ByStudent(Id studentId, [EnumeratorCancellation] CancellationToken token)
        {
            var (student, studentContext) = await _finances.GetStudentContext(studentId, token);
            // StudentId is cleared so the filter matches on the student's account book alone.
            foreach (var entry in _finances.Invoices(new QueryFilter { AccountBookId = student.AccountBookId, StudentId = null })
                .Include(e => e.PaymentPlan).Include(e => e.AccountBook).OrderByDescending(e => e.DueOn))
            {
                // Replaces the loaded Installments with payments gathered across the student's
                // book and the context's book.
                entry.Installments = await _finances.Payments(entry.Id, student.AccountBookId, studentContext.AccountBookId, token);

                var paymentMade = entry.Installments?.Sum(e => e.Amount);

                var model = Map<InvoiceModel>(entry);
                model.AccountBookName = entry.AccountBook.Name;
                model.Amount = entry.Amount;
                model.AmountString = string.Format(galneTra.Academics.ViewModels.Resources.R.Amount__0_C2_, entry.Amount);
                // Shows the remainder while something is still owed, for example 200 - 50 = 150
                // formatted as currency. A zero or negative remainder shows the all-paid text.
                model.AmountDueString = entry.Amount - paymentMade > 0 ? string.Format(galneTra.Academics.ViewModels.Resources.R.Culture, "{0} {1:C2}", galneTra.Academics.ViewModels.Resources.R.Extensions_Total_Due_, entry.Amount - paymentMade) : galneTra.Academics.ViewModels.Resources.R.All_Paid;
                // Percent on a 0–100 scale: an amount of 200 with 50 paid gives 50 * 100 / 200 =
                // 25. A zero or negative amount gives 0.
                model.Advancement = (double?)(entry.Amount > 0 ? paymentMade?.Value * 100 / entry.Amount.Value : 0);
                // Builds a three-line description of the name, the creation date and the due date.
                model.Description = $"{entry.Name}{System.Environment.NewLine}{galneTra.Academics.ViewModels.Resources.R.Date_Added_} {entry.CreatedOn.ToShortDate()}{System.Environment.NewLine}{galneTra.Academics.ViewModels.Resources.R.Due_Date} {entry.DueOn.ToShortDate()}";

                model.Installments = [];
                // Newest payment first. A null Installments collection yields an empty list
                // instead of throwing.
                foreach (var payment in entry.Installments?.OrderByDescending(e => e.CreatedOn).ToObservableCollection() ?? Enumerable.Empty<Payment>())
                {
                    var paymentModel = Map<PaymentModel>(payment);
                    // The creator's display name is fetched through Cached under the
                    // "AccountModel" key and the creator id. FirstAsync throws if no account
                    // matches.
                    paymentModel.CreatedByName = await Cached<string>("AccountModel", payment.CreatedBy, async () => await _repository.Of<Account>(true)
                        .Where(e => e.Id == payment.CreatedBy).Select(e => e.FirstName + " " + e.LastName).FirstAsync(token));
                    model.Installments.Add(paymentModel);
                }

                yield return model;
            }
        }

        /// <summary>
        /// Gets how advanced is the payment for a particular student
        /// </summary>
        /// <param name="studentId">Student's identifier</param>
        /// <returns>A positive value between 0% and 100%</returns>
        public async Task<double> AdvancementByStudent(Id studentId, [FromQuery] Id? campaignId, CancellationToken token)
        {
            // Only invoices already past their due date at this instant count as due.
            var utcNow = DateTimeOffset.UtcNow;
            var (student, studentContext) = await _finances.GetStudentContext(studentId, token);
            var queryFilter = new QueryFilter { AccountBookId = student.AccountBookId, CampaignId = campaignId };
            var due = await _finances.Invoices(queryFilter).Where(e => e.DueOn < utcNow).Select(e => e.Amount.Value).ToListAsync(token);

            // With nothing overdue the student counts as fully advanced, so 1 is returned without
            // querying payments.
            if (due.Count == 0) { return 1; }

            // Payments are not limited by due date. A null sum from an empty set becomes 0.
            var paid = await _finances.Payments(queryFilter, studentContext.AccountBookId).SumAsync(e => (decimal?)e.Amount.Value, token) ?? 0;

            if (paid == 0) { return 0; }

            var dueSum = due.Sum();

            // Returns a fraction from 0 to 1. Overdue 300 with 150 paid gives 0.5, and 400 paid
            // gives 1.33, clamped to 1.
            return dueSum <= 0 ? 0 : Math.Clamp((double)(paid / dueSum), 0, 1);
        }

        /// <summary>
        /// Gets the amount still due by a particular student
        /// </summary>
        /// <param name="studentId">Student's identifier</param>
        /// <returns>The amount due minus the amount paid</returns>
        public async Task<MoneyModel> DueByStudent(Id studentId, [FromQuery] Id? campaignId, CancellationToken token)
        {
            var utcNow = DateTimeOffset.UtcNow;
            var (student, studentContext) = await _finances.GetStudentContext(studentId, token);
            var queryFilter = new QueryFilter { AccountBookId = student.AccountBookId, CampaignId = campaignId };
            // Due counts only overdue invoices while paid counts all payments, so paying ahead
            // goes negative: 100 due and 150 paid gives -50.
            var due = await _finances.Invoices(queryFilter).Where(e => e.DueOn < utcNow).SumAsync(e => (decimal?)e.Amount.Value, token) ?? 0;
            var paid = await _finances.Payments(queryFilter, studentContext.AccountBookId).SumAsync(e => (decimal?)e.Amount.Value, token) ?? 0;

            // Country and currency come from the fourth tuple member of the resolved student.
            return new MoneyModel { Value = due - paid, Country = student.Item4.Item2, Currency = student.Item4.Item3 };
        }

        /// <summary>
        /// Gets the amount paid by a particular student
        /// </summary>
        /// <param name="studentId">Student's identifier</param>
        /// <returns>The total amount paid</returns>
        public async Task<MoneyModel> PaidByStudent(Id studentId, [FromQuery] Id? campaignId, CancellationToken token)
        {
            var (student, studentContext) = await _finances.GetStudentContext(studentId, token);
            // Totals the payments on both books, narrowed to the campaign when one is given.
            var paid = await _finances.Payments(new QueryFilter { AccountBookId = student.AccountBookId, CampaignId = campaignId }, studentContext.AccountBookId).SumAsync(e => (decimal?)e.Amount.Value, token) ?? 0;

            return new MoneyModel { Value = paid, Country = student.Item4.Item2, Currency = student.Item4.Item3 };
        }

        public async Task<IActionResult> Add(InvoiceCreateForm form, CancellationToken token)
        {
            // The first delegate validates and adjusts the entry. The second creates the students'
            // copies, using entry.Id as their ParentId.
            return await AddAsync(form, async entry =>
            {
                var organizationId = await GetOrganizationId(entry);

                // A plan invoice ignores the submitted book and goes on the organization's book.
                // An organization without a book makes this throw.
                if (entry.PaymentPlanId != null)
                {
                    var accountBookId = await _repository.Of<Organization>(true).Where(e => e.Id == organizationId).Select(e => e.AccountBookId).FirstAsync(token);
                    if (accountBookId == null)
                    {
                        throw new ArgumentNullException(nameof(Organization.AccountBookId));
                    }

                    entry.AccountBookId = accountBookId.Value;
                }
                else if (!await _accountBooks.IsChild(organizationId, entry.AccountBookId, token))
                {
                    // A standalone invoice must target a book under the organization, otherwise
                    // the result is not-found.
                    return NotFoundAt<AccountBook>(entry.AccountBookId);
                }

                // A negative amount is stored as zero.
                if (entry.Amount < 0) { entry.Amount = Money.Zero; }

                return Ok;
            }, async entry =>
            {
                // A plan's invoice added after students were enrolled on the plan: each of them gets a copy on their book,
                // as the enrollment gives them.
                foreach (var accountBookId in await _repository.Of<galneTra.Academics.Models.Groups.Enrollment>(true).Where(e => entry.PaymentPlanId != null && e.Status == galneTra.Academics.ViewModels.Studies.Enums.EnrollmentStatus.Accepted && e.Plan!.PaymentPlanId == entry.PaymentPlanId).Select(e => e.Student.AccountBookId).Distinct().ToListAsync(token))
                    await _repository.Of<Invoice>(true).AddAsync(new Invoice { Name = entry.Name, Description = entry.Description, Footer = entry.Footer, DueOn = entry.DueOn, PaymentPlanId = entry.PaymentPlanId, ParentId = entry.Id, AccountBookId = accountBookId.GetValueOrDefault(), Amount = new() { Value = entry.Amount!.Value, Currency = entry.Amount.Currency, Country = entry.Amount.Country } }, token).Throw();

                return Ok;
            });
        }

        /// <summary>
        /// Delegates to the base check. The token is not passed on.
        /// </summary>
        public Task<IActionResult> NumberExist(string number, CancellationToken token) => NumberExistAsync(number);

        public async Task<InvoiceModel> Get(Id id, CancellationToken token)
        {
            // The Id is cast to long for the base lookup.
            return await GetAsync<InvoiceModel>((long)id);
        }

        public async Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<InvoiceUpdateForm> patchDocument, CancellationToken token)
        {
            return await UpdateAsync((long)id, patchDocument, async (entry, form) =>
            {
                // Rejects the update when the invoice's own plan, if not deleted, has the same
                // name as the invoice.
                if (await _repository.Of<PaymentPlan>(true).AnyAsync(e => e.Name == entry.Name && e.Id == entry.PaymentPlanId && e.DeletedOn == null, token))
                {
                    return Error(galneTra.Academics.ViewModels.Resources.R.Fee_with_same_name_exist_for_this_bill);
                }

                // Same clamping as Add, applied before the stored amount is compared.
                if (entry.Amount < 0) { entry.Amount = Money.Zero; }

                // Reads the persisted amount untracked, so the comparison uses the stored value,
                // not the patched entry.
                Money curAmount = await _repository.Of<Invoice>(false).Where(i => i.Id == entry.Id).Select(i => i.Amount).FirstAsync(token);

                if (curAmount != entry.Amount)
                {
                    // When the amount changes, any payment row for the invoice blocks the change.
                    // The error names the paying student, found by the payment's account book, and
                    // the payment date.
                    var payment = await _repository.Of<Payment>(true).Where(e => e.InvoiceId == entry.Id).Select(e => new { e.AccountBookId, e.CreatedOn }).FirstOrDefaultAsync(token);

                    if (payment != null)
                    {
                        var paidBy = await _repository.Of<Student>(true).Where(e => e.AccountBookId == payment.AccountBookId).Select(e => e.Account.FullName).FirstOrDefaultAsync(token);

                        return Error(string.Format(galneTra.Academics.ViewModels.Resources.R.Cannot_change_amount_of_fee_because_it_has_been_paid__0_Please_delete_the_payment_made_by__1__on__2_f__and_try_again_, Environment.NewLine, paidBy, payment.CreatedOn));
                    }
                }

                // Reaching here means the name check passed and the amount is either unchanged or
                // not yet paid.
                return await OkAsync();
            });
        }

        public async Task<IActionResult> Delete(Id id, CancellationToken token)
        {
            return await DeleteAsync((long?)id, async entry =>
            {
                // Only undeleted payments block deletion. The message uses the pluralized,
                // lower-cased type names.
                if (await _repository.Of<Payment>(true).AnyAsync(e => e.InvoiceId == entry.Id && e.DeletedOn == null, token))
                {
                    return Error(string.Format(galneTra.Academics.ViewModels.Resources.R.FeesService_Depending__0_s_should_be_deleted_before_deleting__1_, typeof(Payment).Kind().GetName().Pluralize(true)?.ToLower(), typeof(Invoice).Kind().GetName().ToLower()));
                }

                // The students' unpaid copies of a plan's invoice go with it.
                await _repository.Of<Invoice>(true).Where(e => e.ParentId == entry.Id && !e.Installments.Any()).ExecuteUpdateAsync(s => s.SetProperty(e => e.DeletedOn, DateTimeOffset.UtcNow), token);

                // Deleting the invoice itself is left to DeleteAsync once the child copies are
                // marked.
                return Ok;
            });
        }

        public async IAsyncEnumerable<InvoiceModel> Query([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
        {
            var authz = _authz;

            // Read permission is checked against the organization resolved from the filter.
            // Because this is an iterator, the check runs on first enumeration, before any row is
            // read.
            await authz.EnsureCanRead<Invoice>(await _academics.GetOrganizationId(queryFilter, token), token);

            // Only invoices linked to a payment plan are listed, latest due date first, then by
            // name.
            foreach (var entry in _finances.Invoices(queryFilter)
                .Include(e => e.PaymentPlan).Where(e => e.PaymentPlanId != null).OrderByDescending(e => e.DueOn).ThenBy(e => e.Name))
            {
                // Unlike ByStudent, entries are mapped as loaded, without payment totals or
                // installment details.
                yield return Map<InvoiceModel>(entry);
            }
        }
    }
}
