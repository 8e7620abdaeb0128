/*
 * Defines the completion certificate report for Student entities. Generation loads the student
 * tied to the signed-in account and stops with NotFound when there is none. Otherwise it passes
 * the injected builder and the loaded data to NegotiateStudent, which produces the response.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Academics.Reporting.Reports.Certificates.CertificateOfCompletion;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ViewModels.Finances;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.API;
using galneTra.Platform.Files;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Security;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;


public class CertificateOfCompletionReport : ReportBase<CertificateOfCompletionBuilder>
{
    /// <summary>
    /// Injected once and reused for every GenerateAsync call on this instance.
    /// </summary>
    private readonly CertificateOfCompletionBuilder _builder;

    /// <summary>
    /// Identifier key for this report; unlike Name and Description it is a plain string, not a
    /// localized resource.
    /// </summary>
    public override string Number { get; set; } = "Certificate.Completion";

    public CertificateOfCompletionReport(
        CertificateOfCompletionBuilder builder,
        Factory factory
    ) : base(factory)
    {
        _builder = builder;
    }

    public override string Name => R.Certificate_Of_Completion;
    public override string Description => R.Certificate_Of_Completion_Description;

    /// <summary>
    /// Limits the report to the Student entity kind.
    /// </summary>
    public override EntityKind[] SupportedEntities => [EntityKind.Of<Student>()];


    public override async Task<IActionResult> GenerateAsync(
        QueryFilter queryFilter, IProgress<int> progress,
        CancellationToken token)
    {
        // The certificate is always built for the signed-in user's own student record.
        var accountId = _account?.Id;
        var data = await LoadStudentAsync(accountId, null, token);

        // A missing student ends the request here, before the builder is involved, so no document
        // is produced.
        if (data is null)
        {
            return NotFound;
        }
        // The principal of the school's organization signs the certificate.
        return await NegotiateStudent(_builder, data, token);
    }
}
