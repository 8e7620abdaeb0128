/*
 * Reports every value as valid, whatever it holds, so a phone field with this rule never shows an
 * error.
 */
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Helpers;
using System.Globalization;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class PhoneNumValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return new ValidationResult(true, null);
        }
    }
}
