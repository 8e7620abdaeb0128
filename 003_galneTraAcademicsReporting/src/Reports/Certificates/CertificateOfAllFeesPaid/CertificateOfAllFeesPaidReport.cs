using galneTra.Academics.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Services.Singletons;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Diagnostics.CodeAnalysis;

namespace galneTra.Academics.Reporting.Reports.Certificates.CertificateOfAllFeesPaid;

public class CertificateOfAllFeesPaidReport(
    FinanceController finances,
    CertificateOfAllFeesPaidBuilder builder,
    Factory factory) : ReportBase<CertificateOfAllFeesPaidBuilder>(factory)
{
    private readonly FinanceController _finances = finances;
    private readonly CertificateOfAllFeesPaidBuilder _builder = builder;

    public override string Number { get; set; } = "Certificate.AllFeesPaid";

    public override string Name => R
        .Certificate_Of_All_Fees_Paid;

    public override string Description => R.Certificate_Of_All_Fees_Paid_Description;

    public override EntityKind[] SupportedEntities =>
    [
        EntityKind.Of<Student>()
    ];

    public override async Task<IActionResult> GenerateAsync(
        [DisallowNull] QueryFilter queryFilter,
        [DisallowNull] IProgress<int> progress = default!,
        CancellationToken token = default!)
    {
        var accountId = queryFilter["accountId"].AsLong();

        var student = await Context.Students
                                   .FirstOrDefaultAsync(e => e.AccountId.Equals(accountId), token);

        var balance = await _finances.GetStudentBalanceAsync(student.Id, token);

        Enrollment enrollment = null!;
        if (student != null)
            enrollment = await Context.Enrollments.Where(e =>
                                                e.StudentId.Equals(student.Id))
                                      .OrderByDescending(e => e.Campaign != null ?
                                                             e.Campaign.StartOn :
                                                             default)
                                      .FirstOrDefaultAsync(token);

        var settings = await BuildSettingsAsync(token);

        var staff = await Context.Staff
                                 .Where(e => e.DutyId == settings.DutyId && e.SchoolId == enrollment!.SchoolId)
                                 .FirstOrDefaultAsync(token);
        using var invoiceBuilder =
            _builder.Initialize(settings)
                    .FillParameters(student!, enrollment!, staff!);

        invoiceBuilder.InitializeComponents(student!, token);

        return File(invoiceBuilder.BuildDocument(),
                    MediaTypeOf.PDF);
    }
}
