/*
 * WPF validation rule that passes any non-null value and fails null with ErrorMessage, which the
 * constructor presets to the R.Select resource and a binding can replace.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using MaterialForms.Controls;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class NotNullValidator : ValidationRule
{
    public string ErrorMessage { get; set; }

    #region Constructor

    public NotNullValidator()
    {
        ErrorMessage = R.Select;
    }
    #endregion

    #region Methods

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // Empty strings are non-null and pass.
        if (value is not null)
            return new ValidationResult(true, null);

        return new ValidationResult(false, ErrorMessage);
    }
    #endregion
}
