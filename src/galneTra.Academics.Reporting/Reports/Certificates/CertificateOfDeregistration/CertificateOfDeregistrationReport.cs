/*
 * Defines the deregistration certificate report for Student entities, with an empty list of
 * supported models. Generation loads the signed-in account's student and returns NotFound when
 * there is none. It then requires that student's enrollment to be withdrawn within a campaign that
 * is still running. Finally it fetches the student's balance through the finance controller, sets
 * it on the builder, and passes builder and data to NegotiateStudent.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.API;
using galneTra.Platform.Files;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Security;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Reporting.Reports.Certificates.CertificateOfDeregistration;

public class CertificateOfDeregistrationReport : ReportBase<CertificateOfDeregistrationBuilder>
{
    /// <summary>
    /// Used here only to fetch the student's balance.
    /// </summary>
    private readonly FinanceController _finances;
    private readonly CertificateOfDeregistrationBuilder _builder;

    public override string Number { get; set; } = "Certificate.Deregistration";

    public CertificateOfDeregistrationReport(
        FinanceController finances, CertificateOfDeregistrationBuilder builder,
        Factory factory
    ) : base(factory)
    {
        _finances = finances;

        _builder = builder;
    }

    public override string Name => R.Certificate_of_de_registration;
    public override string Description => R.Certificate_of_de_registration_Description;

    public override EntityKind[] SupportedEntities => [EntityKind.Of<Student>()];

    public override string[] SupportedModels => [];

    public override async Task<IActionResult> GenerateAsync(
        QueryFilter queryFilter, IProgress<int> progress,
        CancellationToken token)
    {
        // The certificate is always for the signed-in user's own student record, not for an entity
        // chosen in the query filter.
        var accountId = _account?.Id;
        // A missing student is answered with NotFound, while a failed enrollment check further
        // down surfaces as an exception instead.
        var data = await LoadStudentAsync(accountId, null, token);

        if (data is null)
        {
            return NotFound;
        }

        // First throws when the newest enrollment is not a withdrawal with a campaign ending in
        // the future.
        var enrollment = new[] { data.EnrollmentEntity }
            .Where(enrollment => enrollment?.Status == EnrollmentStatus.Withdrawn &&
                                 enrollment.Campaign?.EndsOn > DateTimeOffset.Now)
            .First();

        // The balance query is built fresh with only the student's id, so the incoming queryFilter
        // does not narrow it. The result is set on the shared builder before NegotiateStudent
        // renders it. Because First throws InvalidOperationException on an empty sequence, this
        // call is never reached for a null enrollment or, for example, for a withdrawal whose
        // campaign ended yesterday.
        _builder.With(await _finances.Balance(new QueryFilter().WithStudent(data.Entity.Id), token));
        // The principal of the school's organization signs the certificate.
        return await NegotiateStudent(_builder, data, token);
    }
}
