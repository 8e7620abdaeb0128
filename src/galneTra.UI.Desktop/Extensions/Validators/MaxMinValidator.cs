/*
 * Keeps a numeric input inside an inclusive range from Min to Max, and the error message names the
 * bound that was crossed.
 */
using galneTra.Platform.Geo.Standard;
using System;
using System.Globalization;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    public class MaxMinValidator : ValidationRule
    {
        public decimal Min { get; set; }

        /// <summary>
        /// Defaults to decimal.MaxValue, so only Min limits the value unless markup sets an upper
        /// bound.
        /// </summary>
        public decimal Max { get; set; } = decimal.MaxValue;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                if (value == null) return new ValidationResult(false, Lang.Enter_a_value);
                // NumberStyles.Any accepts signs, thousands separators and currency symbols; with
                // Min 1 and Max 10, the text 11 fails with the maximum message.
                var val = decimal.Parse(value.ToString(), NumberStyles.Any);
                if (val < Min)
                    return new ValidationResult(false, string.Format(Lang.The_minimum_is__0_, Min));
                else if (val > Max)
                    return new ValidationResult(false, string.Format(Lang.The_maximum_is__0_, Max));
                else
                    return new ValidationResult(true, null);
            }
            catch (Exception)
            {
                return new ValidationResult(false, Lang.Enter_a_value);
            }
        }
    }
}
