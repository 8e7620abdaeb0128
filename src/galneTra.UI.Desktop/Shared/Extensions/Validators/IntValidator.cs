/*
 * WPF validation rule that accepts a value only if its text parses as an int from Min to Max
 * inclusive, and names whichever bound was crossed.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class IntValidator : ValidationRule
{
    public int Min { get; set; }
    public int Max { get; set; } = int.MaxValue;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        try
        {
            // Null gets the same message as text that cannot be parsed.
            if (value is null)
                return new ValidationResult(false, R.Enter_a_value);
            // NumberStyles.Any admits currency symbols, thousands separators and exponents. Any
            // parse failure, including overflow, is caught below and reported as invalid.
            var integer = int.Parse(value.ToString(), NumberStyles.Any);
            // Min is checked first: with Min 1 and Max 10, "0" reports the minimum, "12" reports
            // the maximum and "10" passes.
            return integer < Min
                ? new ValidationResult(false, string.Format(R.The_minimum_is__0_, Min))
                : integer > Max
                    ? new ValidationResult(false, string.Format(R.The_maximum_is__0_, Max))
                    : new ValidationResult(true, null);
        }
        catch (Exception)
        {
            return new ValidationResult(false, R.Enter_a_value);
        }
    }
}
