/*
 * Produces a student account statement. GenerateAsync loads the student, narrows the filter to
 * that student's campaign, fetches the statement, and feeds it and the student's related records
 * into the injected builder, which Negotiate then renders. The report is offered only for student
 * entities.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.Finance;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace galneTra.Academics.Reporting.Reports.Finance.StudentAccountStatement
{
  /// <summary>
  /// Student Account Statement report.
  /// </summary>
  public class StudentAccountStatementReport : ReportBase<StudentAccountStatementBuilder>
  {
    public override string Number { get; set; } =
       "Finance.StudentAccountStatement";

    private readonly FinanceController _finance;
    /// <summary>
    /// This one builder instance is refilled on every GenerateAsync call.
    /// </summary>
    private readonly StudentAccountStatementBuilder _builder;

    public StudentAccountStatementReport(FinanceController finance,
        StudentAccountStatementBuilder builder,
        Factory factory) : base(factory)
    {
      _finance = finance;
      _builder = builder;
    }

    public override string Name => R.Student_Account_Statement;
    public override string Description => R.Student_Account_Statement;
    public override EntityKind[] SupportedEntities => [
       EntityKind.Of<Student>(),
    ];

    public override async Task<IActionResult> GenerateAsync(QueryFilter queryFilter, IProgress<int> progress, CancellationToken token)
    {
      // If no student is found, or the student's entity id is zero or negative, the call throws
      // KeyNotFoundException.
      if (await LoadStudentAsync(queryFilter.AccountId, queryFilter.StudentId, token) is not { Entity.Id: > 0 } student)
        throw new KeyNotFoundException(R.NotFound);

      // The campaign of the student's newest enrollment replaces any campaign already on the
      // filter before the statement is fetched.
      queryFilter.CampaignId = student.EnrollmentEntity?.CampaignId;

      // The statement is applied first, so the fields its With copies are set before the student
      // and enrollment are added.
      _builder.With(await _finance.Statement(queryFilter, token))
              .With(student.Student)
              .With(student.Enrollment);
      if (student.School is not null) _builder.With(student.School);
      if (student.Group is not null) _builder.With(student.Group);
      if (student.Campaign is not null) _builder.With(student.Campaign);
      // Query string values become builder options, such as show_school_logo. When there is no
      // current request, null is passed.
      _builder.SetOption(_httpContextAccessor.HttpContext?.Request.Query);

      return Negotiate(_builder);
    }
  }
}
