/*
 * WPF validation rule requiring a track name of at least two characters after trimming, with no
 * upper limit.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using MaterialForms.Controls;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class TrackNameValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // " a " trims to one character and fails.
        var name = ((string)value)?.Trim();
        if (name.IsEmpty() || name.Length < 2)
            return new ValidationResult(false, $"{R.Enter_at_least_2_characters}");

        return new ValidationResult(true, null);
    }
}
