/*
 * Reports every value as invalid with the localized choose message; its date and time properties,
 * settable from markup, do not change the result.
 */
using galneTra.Platform.Geo.Standard;
using System;
using System.Globalization;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class StaffValidator : ValidationRule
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
