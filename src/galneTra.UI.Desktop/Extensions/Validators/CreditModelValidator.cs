/*
 * Returns a failure carrying Lang.Invalid_number whenever the local flag is false, as it is set
 * here, and a pass otherwise; an exception inside the try yields a pass.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.Platform.Geo.Standard;

using System.Globalization;
using System.Windows.Controls;

internal class CreditModelValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        try
        {
            var valid = false;

            return valid
                ? new ValidationResult(true, null)
                : new ValidationResult(false, Lang.Invalid_number);
        }
        catch (Exception)
        {
            return new ValidationResult(true, null);
        }
    }
}
