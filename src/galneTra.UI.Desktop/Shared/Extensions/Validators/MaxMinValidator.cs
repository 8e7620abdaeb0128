using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

/// <summary>
/// Validates that a decimal value lies between <see cref="Min"/> and <see cref="Max"/>.
/// </summary>
public class MaxMinValidator : ValidationRule
{
    /// <summary>
    /// Gets or sets the minimum value. Default is <see cref="decimal.MinValue"/>.
    /// </summary>
    public decimal Min { get; set; } = decimal.MinValue;

    /// <summary>
    /// Gets or sets the maximum value. Default is <see cref="decimal.MaxValue"/>.
    /// </summary>
    public decimal Max { get; set; } = decimal.MaxValue;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        decimal number;

        // A decimal value is checked directly, skipping culture parsing.
        if (value is decimal dec)
            number = dec;
        else
        {
            var strValue = value?.ToString();

            if (string.IsNullOrWhiteSpace(strValue))
                return new ValidationResult(false, R.Value_is_required);

            // First try current culture
            if (!decimal.TryParse(strValue, NumberStyles.Number, cultureInfo, out number) &&
                // Fallback to invariant (for XAML / binding consistency)
                !decimal.TryParse(strValue, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                return new ValidationResult(false, R.Invalid_number_format);
            }
        }

        // Min is checked before Max, so with Min greater than Max only the minimum message ever
        // appears.
        if (number < Min)
            return new ValidationResult(false, string.Format(R.Value_must_be_at_least__0_, Min));

        if (number > Max)
            return new ValidationResult(false, string.Format(R.Value_cannot_exceed__0_, Max));

        return ValidationResult.ValidResult;
    }
}
