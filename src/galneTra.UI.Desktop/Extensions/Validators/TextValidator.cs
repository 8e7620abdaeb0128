/*
 * Limits the trimmed length of free text to the range Min to Max, both inclusive, and can let
 * empty text through; NonSuccessMessage, when set, replaces both the too-short and too-long
 * messages.
 */
using galneTra.Platform.Geo.Standard;
using System;
using System.Globalization;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class TextValidator : ValidationRule
    {
        public bool Nullable { get; set; }

        public int Min { get; set; } = 2;

        public int Max { get; set; } = 240;

        public string NonSuccessMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var theString = ((string)value)?.Trim();
            if (Nullable && theString.IsEmpty())
                return new ValidationResult(true, null);
            // When empty text is not allowed it fails with an empty message; with the defaults, a
            // one-character entry fails as too short and a 241-character entry as too long.
            if (theString.IsEmpty())
                return new ValidationResult(false, string.Empty);
            else if (theString.Length < Min)
                return new ValidationResult(false, NonSuccessMessage ?? Lang.Too_short);
            else if (theString.Length > Max)
                return new ValidationResult(false, NonSuccessMessage ?? Lang.Text_too_long);
            else
                return new ValidationResult(true, null);
        }
    }
}
