/*
 * Accepts an integer between Min and Max, both inclusive, with defaults of 0 and int.MaxValue.
 * Example: with Min 1 and Max 10, "12" gives the maximum message, "0" gives the minimum message
 * and "5" passes; null asks for a value.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.Platform.Geo.Standard;

using System.Globalization;
using System.Windows.Controls;

internal class IntValidator : ValidationRule
{
    public int Max { get; set; } = int.MaxValue;

    public int Min { get; set; }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        try
        {
            if (value == null)
            {
                return new ValidationResult(false, Lang.Enter_a_value);
            }

            // NumberStyles.Any allows signs, thousands separators and currency symbols, read with
            // the current culture rather than cultureInfo; text that does not parse or that
            // overflows int throws and ends in a failure below.
            var number = int.Parse(value.ToString(), NumberStyles.Any);
            if (number < Min)
            {
                return new ValidationResult(false, string.Format(Lang.The_minimum_is__0_, Min));
            }

            return number > Max
                ? new ValidationResult(false, string.Format(Lang.The_maximum_is__0_, Max))
                : new ValidationResult(true, null);
        }
        catch (Exception)
        {
            return new ValidationResult(false, Lang.Enter_a_value);
        }
    }
}
