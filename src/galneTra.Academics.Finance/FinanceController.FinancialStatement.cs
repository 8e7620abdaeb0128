/*
 * Builds a student's financial statement from the student record (with school, organization and
 * address), the enrolled campaign that ends latest among those not yet ended, the invoices already
 * due on the student's account book with their payments, and the staff member from the student's
 * context. Each part is mapped into one FinancialStatement, and the student is mapped onto it
 * last.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace galneTra.Academics.Finance;
public sealed partial class FinanceController : ApiController<Payment, PaymentModel, PaymentCreateForm, PaymentUpdateForm, FinanceController>
{
    public async Task<FinancialStatement> GetRipeFinancialStatement(QueryFilter queryFilter, CancellationToken token)
    {
        // The same instant is used for both the campaign end filter and the invoice due filter, so
        // they agree.
        var utcNow = DateTimeOffset.UtcNow;
        // Only the staff id and the school account book id are kept from the student context.
        var (_, (staffId, schoolAccountBookId, _)) = await _finances.GetStudentContext((Id)queryFilter.StudentId, token);

        var student = await _repository
            .Of<Student>(true)
            .Include(e => e.School)
            .ThenInclude(e => e.Organization)
                .ThenInclude(e => e.Address)
            .FirstAsync((Id)queryFilter.StudentId, token);

        var enrollment = await _repository.Of<Enrollment>(true)
            .Where(e => e.StudentId == student.Id && e.Status != 0 && e.Campaign.EndsOn > utcNow)
            .Select(e => e.Campaign).OrderByDescending(e => e.EndsOn).FirstOrDefaultAsync(token);

        var statement = new FinancialStatement();

        // Invoices due after the current instant are left out.
        var invoices = _finances.Invoices(new QueryFilter().WithAccountBook(student.AccountBookId)).Where(v => v.DueOn <= utcNow);
        foreach (var invoice in invoices)
        {
            // Payments are attached before mapping so that the mapped record carries them.
            invoice.Installments = await _finances.Payments(invoice.Id, student.AccountBookId, schoolAccountBookId, token);
            statement.Records.Add(Map<InvoiceModel>(invoice));
        }

        statement.Campaign = Map<CampaignModel>(enrollment);

        var staff = await _repository
            .Of<Staff>(true).FirstAsync((long?)staffId, token);

        statement.Staff = Map<StaffModel>(staff);
        // The student's data is mapped into the statement that has already been filled.
        return Map<FinancialStatement>(student, statement);
    }
}
