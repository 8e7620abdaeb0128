/*
 * Checks that a bound admission number has at least three characters and that no student already
 * holds it. It looks the number up through the student client and blocks until the answer arrives.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

public class AdmissionNumValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        Id? id = (Id?)value;

        if (id.IsEmpty() || ((string)id!.Value).Length < 3) // arbitrary minimum length
        {
            return new ValidationResult(false, string.Format(R.The_minimum_is__0_, 3));
        }

        //load the person, if the person exist then return false
        var owner = Task.Run(async () =>
        {
            // The lookup runs on the thread pool so its continuation does not need the calling
            // thread, which waits on Result until the owner is known.
            return await App.Get<galneTra.App.Sdk.Schools.StudentClient>().ByNumberAsync(id);
        }).Result;

        if (owner != null)
        {
            return new ValidationResult(false, string.Format(R._0__own_this_ID, owner.Account.FullName));
        }

        return new ValidationResult(true, null);
    }
}
