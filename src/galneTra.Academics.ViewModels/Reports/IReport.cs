using galneTra.Platform.Standard.Constructs.Ref;
using galneTra.Platform.Standard.Culture;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Admissions.Enums;
using galneTra.Academics.ViewModels.Finances.Enums;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.ViewModels.Admissions;
using galneTra.Academics.ViewModels.Shared;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.Academics.ViewModels.Reports;

/// <summary>
/// The registry is called "Reports" and uses ReportAttribute, so an implementation is expected to
/// carry that attribute.
/// </summary>
[TypeRegistry("Reports", Attribute = typeof(ReportAttribute))]
public interface IReport : IDescribable
{
    /// <summary>
    /// Gets a collection of entities supported by the report.
    /// </summary>
    EntityKind[] SupportedEntities { get; }

    /// <summary>
    /// Gets a collection of countries the report will be relevant for.
    /// </summary>
    Country[] SupportedCountries { get; }

    /// <summary>
    /// Collection of expected exporting format
    /// </summary>
    FileFormat[] SupportedFormats { get; }

    /// <summary>
    /// Collection of models supported by this report to filter its selection
    /// </summary>
    string[] SupportedModels { get; }

    /// <summary>
    ///  A collection pairs of options and their unique names that can be used by this report instance
    /// </summary>
    KeyValue<string, string>[] SupportedOptions { get; }

    /// <summary>
    /// Generates data for exporting
    /// </summary>
    Task<IActionResult> GenerateAsync(
        QueryFilter queryFilter, 
        IProgress<int> progress,
        CancellationToken token);
}

#region options keys

/// <summary>
/// These keys are matched as exact strings against the option names a report lists in
/// SupportedOptions. Changing a value breaks any stored selection that uses the old key.
/// </summary>
public static class KnownPdfOptions
{
    /// <summary>
    /// The misspelling is part of the key value. Correcting it changes the key.
    /// </summary>
    public const string UsePortait = "use_portait";
    public const string ShowSchoolLogo = "show_school_logo";
    public const string ShowStudentPhoto = "show_student_photo";
    public const string ShowBackgroundGraphics = "show_background_graphics";
    public const string ShowFooter = "show_footer";
    public const string ShowQrCode = "show_qrcode";
    public const string ShowRank = "show_rank";
}

#endregion
