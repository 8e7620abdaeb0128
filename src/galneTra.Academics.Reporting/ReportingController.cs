/*
 * Exposes the registered IReport set over HTTP. It lists report descriptors with optional filters,
 * returns one descriptor by report number, and generates a report's output. Each action takes the
 * full IReport set from the factory. Lookup by number ignores case, and the first match wins if
 * numbers repeat. Generation first checks the requested model name against the report's
 * SupportedModels, then hands the query to the report itself.
 */
namespace galneTra.Academics.Reporting;

using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.AspNetCore.Mvc;

[ApiController]
public class ReportingController(Factory factory) : GenericController(factory)
{
    /// <summary>
    /// Lists all available reports, optionally filtered by entity, format, or country.
    /// </summary>
    [HttpGet]
    public ActionResult<IEnumerable<ReportDescriptor>> Query(
        [FromQuery] EntityKind? entity = null,
        [FromQuery] FileFormat? format = null,
        [FromQuery] Country? country = null)
    {
        // The filters below are chained lazily; nothing is evaluated until ToList at the end.
        var reports = _factory.New<IEnumerable<IReport>>().AsEnumerable();

        // Each supplied criterion narrows the set, so combined filters act as AND.
        if (entity is not null)
            reports = reports.Where(r => r.SupportedEntities.Contains(entity));
        if (format.HasValue)
            reports = reports.Where(r => r.SupportedFormats.Contains(format.Value));
        if (country.HasValue)
            reports = reports.Where(r => r.SupportedCountries.Contains(country.Value));

        return new ActionResult<IEnumerable<ReportDescriptor>>(reports.Select(ReportDescriptor.From).ToList());
    }

    /// <summary>
    /// Returns metadata for a single report by its number.
    /// </summary>
    [HttpGet("{reportNumber}")]
    public IActionResult Get(string reportNumber)
    {
        var report = Resolve(reportNumber);
        if (report is null) return NotFound;

        return OkAt(ReportDescriptor.From(report));
    }

    /// <summary>
    /// Generates a report and returns its output for download.
    /// </summary>
    [HttpGet("generate/{reportNumber}")]
    public async Task<IActionResult> Generate(
        string reportNumber,
        [FromQuery] QueryFilter query,
        CancellationToken cancellationToken)
    {
        var report = Resolve(reportNumber);
        if (report is null) return NotFound;

        // query.Search carries the model name here. It is checked only when it is non-empty and
        // the report declares models; an empty SupportedModels accepts any value. With models
        // ["Student", "Class"], "student" passes, while "Teacher" returns an error listing
        // "Student, Class".
        if (!string.IsNullOrEmpty(query.Search)
            && report.SupportedModels.Length > 0
            && !report.SupportedModels.Contains(query.Search, StringComparer.OrdinalIgnoreCase))
        {
            return new Error($"Unsupported model '{query.Search}'. Supported: {string.Join(", ", report.SupportedModels)}");
        }

        return await report.GenerateAsync(query, null, cancellationToken);
    }

    /// <summary>
    /// For example, "inv01" resolves a report whose Number is "INV01"; null is returned when none
    /// matches.
    /// </summary>
    private IReport? Resolve(string reportNumber)
        => _factory.New<IEnumerable<IReport>>()
                   .FirstOrDefault(r => string.Equals(r.Number, reportNumber, StringComparison.OrdinalIgnoreCase));
     }
