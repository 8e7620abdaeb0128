/*
 * Rejects an enrollment number shorter than three characters after trimming, or one whose
 * enrollment already belongs to a student, and names that student in the message.
 */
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
        string? number = ((string?)value)?.Trim();

        if (number.IsEmpty() || number?.Length < 3) // arbitrary minimum length
        {
            return new ValidationResult(false, string.Format(R.The_minimum_is__0_, 3));
        }

        //load the person, if the person exist then return false
        var owner = Task.Run(async () =>
        {
            // The two lookups are chained on the thread pool: the number finds the enrollment, and
            // its StudentId finds the student. When there is no enrollment the result is null and
            // the number is accepted.
            var enrollment = await App.Get<galneTra.App.Sdk.Admissions.EnrollmentClient>().ByNumberAsync((Id)number!);
            return enrollment == null ? null :
                await App.Get<galneTra.App.Sdk.Schools.StudentClient>().ByIdAsync(enrollment.StudentId);
        }).Result;

        if (owner != null)
        {
            return new ValidationResult(false, string.Format(R._0__own_this_ID, owner.Account.FullName));
        }

        return new ValidationResult(true, null);
    }
}
