/*
 * Immutable record describing a report: its number, name, text, and the countries, file formats,
 * models and options it supports.
 */
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.Academics.ViewModels.Reports;

/// <summary>
/// Record equality compares the array members by reference, so descriptors built from different
/// arrays with equal items are unequal.
/// </summary>
public record ReportDescriptor(string Number, string Name, string Description, Country[] SupportedCountries, FileFormat[] SupportedFormats, string[] SupportedModels, KeyValue<string, string>[] SupportedOptions)
{
    /// <summary>
    /// Passes each member of the report straight through, so the arrays are shared with it; a null
    /// report throws on first access.
    /// </summary>
    public static ReportDescriptor From(IReport report)
        => new(report.Number, report.Name, report.Description, report.SupportedCountries, report.SupportedFormats, report.SupportedModels, report.SupportedOptions);
}
