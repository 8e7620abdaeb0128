/*
 * Trims the input. When AllowNull is true, which is the default, empty or null text is accepted;
 * otherwise empty text fails with Lang.Enter_an_email. Non-empty text must satisfy IsEmail, or it
 * fails with Lang.Email_not_valid.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;

using System.Globalization;
using System.Windows.Controls;

internal class EmailValidator : ValidationRule
{
    public bool AllowNull { get; set; } = true;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var theString = ((string)value)?.Trim();
        if (theString.IsEmpty() && AllowNull)
        {
            return new ValidationResult(true, null);
        }

        if (theString.IsEmpty())
        {
            return new ValidationResult(false, Lang.Enter_an_email);
        }

        if (!theString.IsEmail())
        {
            return new ValidationResult(false, Lang.Email_not_valid);
        }

        return new ValidationResult(true, null);
    }
}
