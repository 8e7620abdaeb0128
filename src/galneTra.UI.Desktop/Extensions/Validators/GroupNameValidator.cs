/*
 * Accepts any value when IsAdd is false. Otherwise the trimmed text must have at least three
 * characters, so "G1" fails with Lang.Enter_a_valid_name and "G12" passes. IsAdd defaults to true,
 * so the length rule applies unless a binding turns it off.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;

using System.Globalization;
using System.Windows.Controls;

public class GroupNameValidator : ValidationRule
{
    public bool IsAdd { get; set; } = true;

    public Id TrackId { get; set; }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var theString = ((string)value)?.Trim();
        if (!IsAdd)
        {
            return new ValidationResult(true, null);
        }

        if (theString.IsEmpty() || theString.Length < 3)
        {
            return new ValidationResult(false, Lang.Enter_a_valid_name);
        }

        return new ValidationResult(true, null);
    }
}
