/*
 * Requires a session name of at least three characters after trimming; shorter or empty text fails
 * with a prompt to enter or choose a valid session.
 */
using galneTra.Platform.Geo.Standard;
using System;
using System.Globalization;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class SessionValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string s = ((string)value)?.Trim();
            if (s.IsEmpty() || s.Length < 3)
                return new ValidationResult(false, Lang.Enter_or_choose_a_valid_session);
            return new ValidationResult(true, null);
        }
    }
}
