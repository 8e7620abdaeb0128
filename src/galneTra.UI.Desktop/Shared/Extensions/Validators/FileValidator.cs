/*
 * Accepts a bound value only when its text is a non-empty path to an existing file that FileHelper
 * counts as a document; an empty value asks the user to choose one.
 */
using System.Globalization;
using System.IO;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Academics.WPF;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class FileValidator : ValidationRule
{
    /// <summary>
    /// Not assigned here; the bound value is what gets checked.
    /// </summary>
    public readonly string FilePath;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var path = value?.ToString();
        if (path.IsEmpty())
        {
            return new ValidationResult(false, R.Choose_a_document);
        }
        // Existence is checked first, and a missing file and a non-document file both give the
        // same invalid-path message.
        if (!File.Exists(path) || !FileHelper.IsDocumentFile(path))
        {
            return new ValidationResult(false, R.Invalid_path);
        }

        return new ValidationResult(true, null);
    }
}
