/*
 * WPF validation rule requiring a session entry whose trimmed text has at least three characters.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using MaterialForms.Controls;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class SessionValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // Trimming comes first, so " ab " counts as two characters and fails.
        var stringValue = ((string)value)?.Trim();
        if (stringValue.IsEmpty() || stringValue.Length < 3)
            return new ValidationResult(false, $"{R.Enter_or_choose_a_valid_session}");
        return new ValidationResult(true, null);
    }

}
