/*
 * WPF validation rule for a track number: empty input passes, and otherwise the trimmed value
 * needs at least two characters and must not match an existing track number on the server.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using MaterialForms.Controls;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Extensions;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels.Branches.Tracks;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class TrackNumberValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var name = ((string)value)?.Trim();
        if (name.IsEmpty())
            return new ValidationResult(true, string.Empty);

        if (name.Length < 2)
            return new ValidationResult(false, $"{R.TrackNumberValidator_enter_at_least_2_characters}");

        bool exist = false;
// The existence check runs on a pool thread while the caller blocks on Wait, which keeps Validate
// synchronous; once Wait returns, exist holds the server's answer.
Task.Run(async () => exist = await App.Get<galneTra.App.Sdk.Branches.TrackClient>()
    .NumberExistAsync((Id)name)).Wait();

        if (!exist)
            return new ValidationResult(true, null);

        return new ValidationResult(false, $"{R.TrackNumberValidator_Track_of_the_same_code_exist}");
    }
}
