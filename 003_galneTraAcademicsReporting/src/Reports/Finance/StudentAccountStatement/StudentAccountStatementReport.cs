using System;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.Finance;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Exceptions;
using galneTra.Academics.ViewModels.Filters;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Files.Options;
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
      // Exactly one student with a positive Id must match the filter; no match or an Id of zero or
      // less ends in a not-found exception.
      if (await _factory.Get<Repository<Student>>().WithQueryFilter(queryFilter).SingleOrDefaultAsync(token) is not { Id: > 0 } student)
        throw R.NotFound.AsException<Student>();

      // The campaign from the report's dynamic settings replaces any campaign already on the
      // filter before the statement is fetched.
      var settings = GetDynamicSettings();
      queryFilter.CampaignId = settings.CampaignId;

      // The same builder instance is reused and With overwrites its model, so one report instance
      // renders only one statement at a time.
      var processor = await _builder.With(
            await _finance.GetStudentAccountStatementAsync(queryFilter, token)
        ).Compile();

      return await processor.ComposeAsync<FileResponse>(null);
    }
  }
}
