/*
 * WPF validation rule for a user name: it must be trimmed, non-empty, between Min and Max
 * characters long, and match a fixed pattern.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using System;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class UserNameValidator : ValidationRule
{
    public int Min { get; set; } = 2;
    public int Max { get; set; } = 100;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var username = ((string)value)?.Trim();

        if (username.IsEmpty())
            return new ValidationResult(false, $"{R.enter_your_username}");

        if (username.Length < Min)
            return new ValidationResult(false, $"{R.Enter_at_least_2_characters}");

        if (username.Length > Max)
            return new ValidationResult(false, $"{R.Text_too_long}");

        // The pattern needs a letter or digit first, allows only letters, digits and . _ ( ) [ ]
        // -, rejects two of those symbols in a row, and limits length to 2 to 15. So "ab..c"
        // fails, and a 20-character name within Max still fails here.
        var isValid = System.Text.RegularExpressions.Regex.IsMatch(username,
            @"^(?=[A-Za-z0-9])(?!.*[._()\[\]-]{2})[A-Za-z0-9._()\[\]-]{2,15}$");



        if (isValid)
            return new ValidationResult(true, null);

        return new ValidationResult(false, $"{R.please_enter_a_valid_username}");
    }

}
