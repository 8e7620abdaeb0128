/*
 * WPF validation rule for a new staff ID: when adding, the trimmed value needs at least three
 * characters and must not already belong to a staff member, whose name then appears in the error.
 * With IsAdd false, every value passes.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Academics.ViewModels.Resources;
using MaterialForms.Controls;
using galneTra.Platform.Standard.Extensions;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class StaffMatriculeValidator : ValidationRule
{
    public bool IsAdd { get; set; } = true;

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        if(!IsAdd)
            return new ValidationResult(true, null);

        var stringValue = ((string)value)?.Trim(); 
        if (stringValue.IsEmpty() || stringValue.Length < 3)
            return new ValidationResult(false, $"{string.Format(R.Min__0__characters,3)}");

        StaffModel man = null;
        // The lookup runs on a pool thread while the caller waits, which keeps Validate
        // synchronous; a null result means the ID is free.
        Task.Run(async () => man = await App.Get<
            galneTra.App.Sdk.Hr.StaffClient>()
            .ByNumberAsync((Id)stringValue)).Wait();

        if (man != null)
            return new ValidationResult(false, $"{string.Format(R._0__own_this_ID,man.Account.FullName)}");

        return new ValidationResult(true, null);
    }
}
