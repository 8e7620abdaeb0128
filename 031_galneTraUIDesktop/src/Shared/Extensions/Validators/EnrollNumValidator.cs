using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class EnrollNumValidator : ValidationRule
{

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        string? theString = ((string?)value)?.Trim();

        // At least three characters after trimming before any server lookup.
        if (theString.IsEmpty() || theString?.Length < 3) // arbitrary minimum length
        {
            return new ValidationResult(false, string.Format(R.The_minimum_is__0_, 3));
        }

        //load the person, if the person exist then return false
        var insMan = Task.Run(async () =>
        {
            var enrollment = await App.Get<galneTra.App.Sdk.Admissions.EnrollmentClient>().ByNumberAsync((Id)theString!);
            // No enrolment means the number is free.
            return enrollment == null ? null :
                await App.Get<galneTra.App.Sdk.Schools.StudentClient>().ByIdAsync(enrollment.StudentId);
        }).Result;

        // Taken numbers are reported with the owning student's name.
        if (insMan != null)
        {
            return new ValidationResult(false, string.Format(R._0__own_this_ID, insMan.Account.FullName));
        }

        return new ValidationResult(true, null);
    }
}
