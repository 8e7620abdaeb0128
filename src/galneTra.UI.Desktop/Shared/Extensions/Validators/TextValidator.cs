/*
 * WPF validation rule that keeps trimmed text between Min and Max characters inclusive, 2 and 240
 * by default, and allows empty text only when Nullable is set.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using MaterialForms.Controls;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class TextValidator : ValidationRule
{
    public bool Nullable { get; set; } = false;
    public int Min { get; set; } = 2;
    public int Max { get; set; } = 240;
    public string NonSuccessMessage { get; set; }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var stringValue = ((string)value)?.Trim();

        if (Nullable && stringValue.IsEmpty())
            return new ValidationResult(true, null);

        // Empty text fails with an empty message, unlike the length failures below.
        if (stringValue.IsEmpty())
            return new ValidationResult(false, string.Empty);

        // When NonSuccessMessage is set, it replaces both the too-short and too-long messages.
        // With the defaults, 1 character fails and 240 characters pass.
        if (stringValue.Length < Min)
            return new ValidationResult(false, NonSuccessMessage ?? $"{R.Too_short}");

        if (stringValue.Length <= Max)
            return new ValidationResult(true, null);

        return new ValidationResult(false, NonSuccessMessage ?? $"{R.Text_too_long}");

    }
}
