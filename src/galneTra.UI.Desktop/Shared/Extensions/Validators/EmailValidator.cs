/*
 * WPF binding rule for an email field that may be optional or required: trimmed input passes when
 * empty if AllowNull is set, and otherwise must be non-empty and satisfy InputHelper.IsEmail.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class EmailValidator : ValidationRule
{
    /// <summary>
    /// Defaults to true, so the field is optional unless a binding sets this to false.
    /// </summary>
    public bool AllowNull { get; set; } = true;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        string? email = ((string?)value)?.Trim();

        // With AllowNull, empty or whitespace-only input is accepted before any format check.
        if (email.IsEmpty() && AllowNull)
        {
            return new ValidationResult(true, null);
        }

        if (email.IsEmpty())
            return new ValidationResult(false, R.Enter_an_email);

        if (!InputHelper.IsEmail(email))
        {
            return new ValidationResult(false, R.Email_not_valid);
        }

        return new ValidationResult(true, null);
    }
}
