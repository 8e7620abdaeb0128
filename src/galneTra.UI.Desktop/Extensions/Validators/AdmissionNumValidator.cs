/*
 * Treats the bound value as an Id and fails when it is empty or its string form is shorter than
 * three characters. A longer value is looked up with StudentClient.ByNumberAsync: a returned
 * student means the number is taken and the message shows that student's full name, while null
 * passes.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.App.Sdk.Schools;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Students;

using System.Globalization;
using System.Windows.Controls;

using ValidationResult = System.Windows.Controls.ValidationResult;

public class AdmissionNumValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var id = (Id?)value;
        if (id.IsEmpty() || ((string)id.Value).Length < 3)
        {
            return new ValidationResult(false, string.Format(Lang.The_minimum_is__0_, 0));
        }

        StudentModel insMan = null;
        // Blocks until the pool-thread lookup ends, so Validate can return its result
        // synchronously.
        Task.Run(async () => insMan = await App.Get<StudentClient>().ByNumberAsync(id)).Wait();

        return insMan == null
            ? new ValidationResult(true, null)
            : new ValidationResult(false, string.Format(Lang._0__own_this_ID, insMan.Account.FullName));
    }
}
