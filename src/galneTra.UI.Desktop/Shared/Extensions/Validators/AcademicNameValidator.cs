/*
 * WPF binding rule that accepts a name only when it still has at least two characters after
 * trimming, and otherwise returns the localized invalid-name message.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class AcademicNameValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // Surrounding whitespace does not count toward the two-character minimum.
        string? name = ((string?)value)?.Trim();

        // For example "  A " trims to "A", which has length 1 and is rejected.
        if (name.IsEmpty() || name!.Length < 2)
        {
            return new ValidationResult(false, R.Enter_a_valid_name);
        }

        return new ValidationResult(true, null);
    }
}
