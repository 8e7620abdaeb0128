/*
 * Requires a trimmed reference of at least three characters, then asks InvoiceItemClient whether
 * that number already exists. It fails with the already-exists message when it does and passes
 * otherwise; short or empty text fails before any server call.
 */
namespace galneTra.UI.Desktop.Extensions.Validators;

using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;

using System.Globalization;
using System.Windows.Controls;

internal class InvoiceItemRecipsRefValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var theString = ((string)value)?.Trim();
        if (theString.IsEmpty() || theString.Length < 3)
        {
            return new ValidationResult(false, Lang.FeeRecipsRefValidator_at_least_3_characters);
        }

        var exist = true;
        // Wait blocks the calling thread until the pool-thread query ends, and the value the query
        // stores decides the result.
        Task.Run(async () => exist = await App.Get<InvoiceItemClient>().NumberExistAsync((Id)theString)).Wait();
        return !exist
            ? new ValidationResult(true, null)
            : new ValidationResult(false, Lang.FeeRecipsRefValidator_This_reference_already_exists);
    }
}
