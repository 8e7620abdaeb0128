/*
 * Exposes the all-fees-paid certificate as a report that accepts only student entities.
 * GenerateAsync loads the student, asks the finance controller for that student's balance, hands
 * the balance to the builder and lets NegotiateStudent produce the result.
 */
using galneTra.Academics.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Entities;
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

    /// <summary>
    /// The property is settable, so it starts as this key but can be replaced after construction.
    /// </summary>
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
        var data = await LoadStudentAsync(queryFilter.AccountId, queryFilter.StudentId, token);

        if (data is null)
        {
            // No document is built when no student is found for the filter's account and student
            // ids.
            return NotFound;
        }

        // A fresh filter scoped only to the loaded entity's id is used, so other criteria in the
        // incoming queryFilter do not narrow the balance query.
        var balance = await _finances.Balance(new QueryFilter().WithStudent(data.Entity.Id), token);

        // The balance must reach the builder before NegotiateStudent receives it; the same
        // injected builder instance serves every GenerateAsync call on this report.
        _builder.With(balance);
        return await NegotiateStudent(_builder, data, token);
    }
}
