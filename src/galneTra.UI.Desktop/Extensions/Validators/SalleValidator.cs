/*
 * Reports every value as invalid with the localized choose message; the date and time properties
 * can be set from markup, but Validate returns the same result whatever they hold.
 */
using galneTra.Platform.Geo.Standard;
using System;
using System.Globalization;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class SalleValidator : ValidationRule
    {
        public DateTime StartOn { get; set; }

        public DateTime EndsOn { get; set; }

        public TimeSpan FromTime { get; set; }

        public TimeSpan ToTime { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return new ValidationResult(false, Lang.choose);
        }
    }
}
