/*
 * Reports every value as invalid with the invalid-number message, because the flag it tests is
 * always false; the bound value itself is never read.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class CreditModelValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        try
        {
            bool refreshedSuccessfully = false;

            return refreshedSuccessfully
            ? new ValidationResult(true, null)
            : new ValidationResult(false, R.Invalid_number);
        }
        catch (Exception)
        {
            return new ValidationResult(true, null);
        }

    }
}
