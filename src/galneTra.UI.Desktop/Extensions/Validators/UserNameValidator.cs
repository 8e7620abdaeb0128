/*
 * Checks a user name by length first, with a separate message for empty, short or long input, and
 * then against a pattern of allowed characters.
 */
using galneTra.Platform.Geo.Standard;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class UserNameValidator :  ValidationRule
    {
        public int Min { get; set; } = 2;

        public int Max { get; set; } = 100;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string s = ((string)value)?.Trim();
            if (s.IsEmpty())
                return new ValidationResult(false, Lang.enter_your_username);
            else if (s.Length < Min)
                return new ValidationResult(false, Lang.Enter_at_least_2_characters);
            else if (s.Length > Max)
                return new ValidationResult(false, Lang.Text_too_long);
            // The first character must be a letter or digit, no two of . _ ( ) [ ] - may stand
            // side by side, and the length is capped at 15, so john.doe passes, john..doe fails,
            // and a 20-character name within Max still fails here.
            bool isValid = Regex.IsMatch(s, @"^(?=[A-Za-z0-9])(?!.*[._()\[\]-]{2})[A-Za-z0-9._()\[\]-]{2,15}$");
            if (isValid)
                return new ValidationResult(true, null);
            return new ValidationResult(false, Lang.please_enter_a_valid_username);
        }
    }
}
