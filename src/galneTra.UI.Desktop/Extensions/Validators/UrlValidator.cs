/*
 * Checks that the bound value's text is a well-formed URL using the shared helper, and can accept
 * empty input; any exception during the check is reported as an invalid URL.
 */
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Helpers;
using System;
using System.Globalization;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class UrlValidator : ValidationRule
    {
        public bool IsNullable { get; set; } 

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                // A null value becomes an empty string, so with IsNullable set both null and empty
                // pass; otherwise they go to the helper like any other text.
                string s = value?.ToString() ?? string.Empty;
                if (IsNullable && s.IsEmpty()) return new ValidationResult(true, null);
                if (UrlHelper.IsValidUrlRegex(s)) return new ValidationResult(true, null);
                return new ValidationResult(false, Lang.URL_invalid);
            }
            catch (Exception)
            {
                return new ValidationResult(false, Lang.URL_invalid);
            }
        }
    }
}
