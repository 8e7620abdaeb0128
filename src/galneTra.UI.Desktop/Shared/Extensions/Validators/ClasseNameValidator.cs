/*
 * Accepts a class name of at least three characters after trimming, or any value at all when IsAdd
 * is false.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class ClasseNameValidator : ValidationRule
{
    /// <summary>
    /// Defaults to true, so the length rule applies unless it is switched off.
    /// </summary>
    public bool IsAdd { get; set; } = true;
    public Id TrackId { get; set; } = default!;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // Trimming comes first, so "  ab  " becomes "ab", which has two characters and fails.
        string? name = ((string?)value)?.Trim();

        if (!IsAdd) return new ValidationResult(true, null);

        if (!name.IsEmpty() && name!.Length >= 3)
        {
            return new ValidationResult(true, null);
        }

        return new ValidationResult(false, R.Enter_a_valid_name);
    }
}
