using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class EmailValidator : ValidationRule
{
    public bool AllowNull { get; set; } = true;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        string? theString = ((string?)value)?.Trim();

        // With AllowNull, empty or whitespace-only input is accepted before any format check.
        if (theString.IsEmpty() && AllowNull)
        {
            return new ValidationResult(true, null);
        }

        if (theString.IsEmpty())
            return new ValidationResult(false, R.Enter_an_email);

        if (!InputHelper.IsEmail(theString))
        {
            return new ValidationResult(false, R.Email_not_valid);
        }

        return new ValidationResult(true, null);
    }
}
