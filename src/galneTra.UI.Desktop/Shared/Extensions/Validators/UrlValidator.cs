/*
 * WPF validation rule that checks text against the shared URL helper, allows empty text when
 * IsNullable is set, and reports any exception as an invalid URL.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using MaterialForms.Controls;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class UrlValidator : ValidationRule
{
    public bool IsNullable { get; set; }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        try
        {
            // Null becomes an empty string, so when IsNullable is false, null reaches the helper
            // as empty text.
            var url = value?.ToString() ?? string.Empty;

            if (IsNullable && url.IsEmpty())
                return new ValidationResult(true, null);

            return UrlHelper.IsValidUrlRegex(url)
                ? new ValidationResult(true, null)
                : new ValidationResult(false, R.URL_invalid);
        }
        catch (Exception)
        {
            return new ValidationResult(false, R.URL_invalid);
        }
    }
}
