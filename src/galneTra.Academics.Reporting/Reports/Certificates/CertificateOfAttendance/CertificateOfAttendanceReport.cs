/*
 * Exposes the certificate of attendance as a report for student entities only. GenerateAsync loads
 * the student by the filter's account and student ids. When the student is found, it passes the
 * injected builder and the data to NegotiateStudent, with no further data fetched.
 */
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

namespace galneTra.Academics.Reporting.Reports.Certificates.CertificateOfAttendance;

public class CertificateOfAttendanceReport(
    CertificateOfAttendanceBuilder builder,
    Factory factory) : ReportBase<CertificateOfAttendanceBuilder>(factory)
{
    private readonly CertificateOfAttendanceBuilder
        _builder = builder;

    /// <summary>
    /// The property is settable, so this key is only the starting value.
    /// </summary>
    public override string Number { get; set; } = "Certificate.Attendance";

    public override string Name => R
        .Certificate_Of_Attendance;

    public override string Description => R
        .Certificate_Of_Attendance_Description;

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

        // No document is produced when the student lookup returns nothing.
        if (data is null)
        {
            return NotFound;
        }

        // The builder is injected once and reused for each GenerateAsync call on this instance.
        return await NegotiateStudent(_builder, data, token);
    }
}
