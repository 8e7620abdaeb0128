/*
 * Exposes the students-in-arrears PDF as a report for student entities. GenerateAsync loads the
 * financial statement for the query filter through the finance controller, gives it to the
 * injected builder, and returns the rendered bytes as a PDF file result.
 */
using galneTra.Academics.Finance;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Files;
using Microsoft.AspNetCore.Mvc;
using QRCoder;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Academics.ViewModels.Reports;
using System.ComponentModel;
using System.Net.Mime;

namespace galneTra.Academics.Reporting.Reports.Finance.StudentsInArrear;

public class StudentsInArrearReport : ReportBase<StudentsInArrearBuilder>
{
    private readonly FinanceController _finance;
    private readonly StudentsInArrearBuilder _builder;

    /// <summary>
    /// This evaluates to "Finance.StudentsInArrear", because nameof yields only the last segment of
    /// the namespace.
    /// </summary>
    public override string Number { get; set; } = $"Finance.{nameof(StudentsInArrear)}";

    public StudentsInArrearReport
    (
        FinanceController finance,
        StudentsInArrearBuilder builder,
        Factory factory
    )
        : base(factory)
    {
        _finance = finance;
        _builder = builder;
    }

    public override string Name => R.List_of_students_in_arrears;

    public override string Description => R.List_of_students_in_arrears;

    public override EntityKind[] SupportedEntities => [EntityKind.Of<galneTra.Academics.Models.Schools.Student>()];

    public override async Task<IActionResult> GenerateAsync(ViewModels.QueryFilter queryFilter, IProgress<int> progress, CancellationToken token)
    {
        var model = await _finance.GetRecordsAsync(queryFilter, token);

        // ToArray copies the stream's contents, so the bytes stay valid after the using
        // declaration disposes the stream at the end of the method.
        using var pdf = new MemoryStream();
        await _builder.With(model).Export(pdf, token);
        var bytes = pdf.ToArray();

        // The result carries the application/pdf content type and sets no download file name.
        return new FileContentResult(bytes, MediaTypeNames.Application.Pdf);
    }
}
