/*
 * Requires a track name of at least two characters after trimming, so "A " is rejected because it
 * trims to a single character.
 */
using galneTra.Platform.Geo.Standard;
using System;
using System.Globalization;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class TrackNameValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string s = ((string)value)?.Trim();
            if (s.IsEmpty() || s.Length < 2)
                return new ValidationResult(false, Lang.Enter_at_least_2_characters);
            return new ValidationResult(true, null);
        }
    }
}
