/*
 * WPF validation rule that, when adding, requires a trimmed course code of at least three
 * characters; with IsAdd false, every value passes.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class CourseCodeValidator : ValidationRule
{
    public bool IsAdd { get; set; } = true;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var stringValue = ((string)value)?.Trim(); 
        if(!IsAdd)
            return new ValidationResult(true, null); 

        // Length is measured after trimming, so " ab " becomes "ab" and fails.
        if (stringValue.IsEmpty() || stringValue.Length < 3)
            return new ValidationResult(false, $"{R.CourseCodeValidator_code_not_valid}");

        return new ValidationResult(true, null);
    }
}
