/*
 * Fails only when the bound value is null, so a selector must hold a choice; any non-null value
 * passes.
 */
using galneTra.Platform.Geo.Standard;
using System.Globalization;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class NotNullValidator : ValidationRule
    {
        /// <summary>
        /// Defaults to the localized Select text; markup can replace it for each field.
        /// </summary>
        public string ErrorMessage { get; set; } = Lang.Select;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null) return new ValidationResult(true, null);
            return new ValidationResult(false, ErrorMessage);
        }
    }
}
