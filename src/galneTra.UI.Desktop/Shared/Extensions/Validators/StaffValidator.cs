/*
 * WPF validation rule whose Validate fails every input, null included, and returns the R.choose
 * message as the error.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using MaterialForms.Controls;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class StaffValidator : ValidationRule
{
    public DateTime StartOn { get; set; }
    public DateTime EndsOn { get; set; }
    public TimeSpan FromTime { get; set; }
    public TimeSpan ToTime { get; set; }


    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        return new ValidationResult(false, $"{R.choose}");
    }
}
