/*
 * With IsAdd false, every value passes. Otherwise the trimmed code must have at least three
 * characters, or the rule fails with Lang.GroupNumberValidator_enter_a_valid_code. Past that, the
 * result depends on a match count, and only a count above zero produces the
 * same-code-for-this-track failure.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;

using System.Globalization;
using System.Windows.Controls;

internal class GroupNumberValidator : ValidationRule
{
    public bool IsAdd { get; set; } = true;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var theString = ((string)value)?.Trim();
        if (!IsAdd)
        {
            return new ValidationResult(true, null);
        }

        if (theString.IsEmpty() || theString.Length < 3)
        {
            return new ValidationResult(false, Lang.GroupNumberValidator_enter_a_valid_code);
        }

        var countMatriculeGroup = 0;
        return countMatriculeGroup <= 0
            ? new ValidationResult(true, null)
            : new ValidationResult(
                false,
                Lang.Group_with_same_code_exists_for_this_track
            );
    }
}
