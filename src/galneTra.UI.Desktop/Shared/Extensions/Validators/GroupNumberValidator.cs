/*
 * Requires a group code of at least three characters after trimming when IsAdd is true. The
 * duplicate test compares a count fixed at zero, so any code long enough is accepted.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class GroupNumberValidator : ValidationRule
{
    public bool IsAdd { get; set; } = true;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        string? number = ((string?)value)?.Trim();

        // With IsAdd false the value is accepted before any length check, even when it is empty.
        if (!IsAdd) return new ValidationResult(true, null);

        if (number.IsEmpty() || number?.Length < 3) // arbitrary minimum length
        {
            return new ValidationResult(false, R.GroupNumberValidator_enter_a_valid_code);
        }

        int count = 0;

        return count <= 0
            ? new ValidationResult(true, null)
            : new ValidationResult(false, R.Group_with_same_code_exists_for_this_track);
    }
}
