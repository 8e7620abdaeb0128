/*
 * WPF validation rule that reports every value, null and empty text included, as valid.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class PhoneNumValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        return new ValidationResult(true, null);
    }
}
