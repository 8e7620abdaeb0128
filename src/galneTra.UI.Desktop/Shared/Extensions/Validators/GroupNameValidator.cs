/*
 * WPF binding rule that, only while IsAdd is true, requires a name of at least three characters
 * after trimming; otherwise every value passes.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

public class GroupNameValidator : ValidationRule
{
    /// <summary>
    /// Defaults to true, so the length check applies unless a binding sets this to false.
    /// </summary>
    public bool IsAdd { get; set; } = true;
    public Id TrackId { get; set; } = default!;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        string? name = ((string?)value)?.Trim();

        // When not adding, any value passes, including empty.
        if (!IsAdd) return new ValidationResult(true, null);

        // At least three characters after trimming.
        if (!name.IsEmpty() && name!.Length >= 3)
        {
            return new ValidationResult(true, null);
        }

        // For example " ab " trims to "ab", two characters, and ends up here.
        return new ValidationResult(false, R.Enter_a_valid_name);
    }
}
