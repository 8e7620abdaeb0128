/*
 * Asks PaymentClient whether the trimmed reference already exists. Short or empty text fails
 * before any server call, an existing reference fails with Lang.This_reference_already_exists, and
 * an unknown reference passes.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;

using System.Globalization;
using System.Windows.Controls;

public class InvoiceItemRefValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var theString = ((string)value)?.Trim();
        if (theString.IsEmpty() || theString.Length < 3)
        {
            return new ValidationResult(false, string.Format(Lang.The_minimum_is__0_, 0));
        }

        var exist = true;
        // The query runs on the thread pool and Wait blocks until it stores its answer, because
        // Validate must return synchronously.
        Task.Run(async () => exist = await App.Get<PaymentClient>().NumberExistAsync((Id)theString)).Wait();
        return !exist
            ? new ValidationResult(true, null)
            : new ValidationResult(false, Lang.This_reference_already_exists);
    }
}
