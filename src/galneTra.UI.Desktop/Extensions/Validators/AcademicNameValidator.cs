/*
 * Rejects a name that is null, empty or shorter than two characters after trimming; for example, "
 * A " trims to "A" and fails, while anything longer passes.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;

using System.Globalization;
using System.Windows.Controls;

internal class AcademicNameValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var theString = ((string)value)?.Trim();
        if (theString.IsEmpty() || theString.Length < 2)
        {
            return new ValidationResult(false, Lang.Enter_a_valid_name);
        }

        return new ValidationResult(true, null);
    }
}
