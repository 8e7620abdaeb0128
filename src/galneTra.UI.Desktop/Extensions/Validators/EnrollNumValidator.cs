/*
 * Checks that a typed enrollment number is not already taken. Text shorter than three characters
 * after trimming fails at once. Otherwise EnrollmentClient looks the number up, and when a
 * matching enrollment is found, its student is fetched so the failure message can show that
 * student's full name. No match, or a match whose student lookup returns null, passes.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Admissions.Enrollments;
using galneTra.Platform.ViewModels.Students;

using System.Globalization;
using System.Windows.Controls;

using ValidationResult = System.Windows.Controls.ValidationResult;

internal class EnrollNumValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var enrollNumber = ((string)value)?.Trim();
        if (enrollNumber.IsEmpty() || enrollNumber.Length < 3)
        {
            return new ValidationResult(false, string.Format(Lang.The_minimum_is__0_, 0));
        }

        StudentModel insMan = null;
        // The lookup runs on the thread pool, and Wait blocks the calling thread until it ends,
        // because Validate must return synchronously; an exception in either call surfaces from
        // Wait as an AggregateException.
        Task.Run(async () =>
        {
            var doc = await App.Get<EnrollmentClient>().ByNumberAsync((Id)enrollNumber);
            if (doc == default)
            {
                return;
            }

            insMan = await App.Get<StudentClient>().ByIdAsync(doc.StudentId);
        }).Wait();
        return insMan == null
            ? new ValidationResult(true, null)
            : new ValidationResult(false, string.Format(Lang._0__own_this_ID, insMan.Account.FullName));
    }
}
