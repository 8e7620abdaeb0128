/*
 * Ignores the bound value and checks only the FilePath field: an empty path fails with
 * Lang.Choose_a_document, and a path that does not exist or fails IsDocumentFile fails with
 * Lang.Invalid_path.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.WPF.Shared;

using System.Globalization;
using System.Windows.Controls;

internal class FileValidator : ValidationRule
{
    /// <summary>
    /// Read on every Validate call, so it must hold the current path before validation runs.
    /// </summary>
    public string FilePath;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        if (FilePath.IsEmpty())
        {
            return new ValidationResult(false, Lang.Choose_a_document);
        }

        if (!File.Exists(FilePath) || !FilePath.IsDocumentFile())
        {
            return new ValidationResult(false, Lang.Invalid_path);
        }

        return new ValidationResult(true, null);
    }
}
