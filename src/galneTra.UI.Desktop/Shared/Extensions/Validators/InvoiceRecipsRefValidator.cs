/*
 * Accepts a receipt reference of at least three trimmed characters only when the invoice client
 * reports that no invoice number matches it, blocking on that call.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using MaterialForms;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class InvoiceRecipsRefValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        string? reference = ((string?)value)?.Trim();

        if (reference.IsEmpty() || reference?.Length < 3) // arbitrary minimum length
        {
            return new ValidationResult(false, R.FeeRecipsRefValidator_at_least_3_characters);
        }

        // Starts as true and stays true if the lookup fails. Wait wraps the failure in an
        // AggregateException, which is caught, so a failed lookup rejects the reference.
        bool exist = true;
        try
        {
            Task.Run(async () =>
            {
                exist = await App.Get<galneTra.App.Sdk.Finances.InvoiceClient>().NumberExistAsync((Id)reference);
            }).Wait();
        }
        catch (AggregateException)
        {
            exist = true;
        }

        if (!exist)
        {
            return new ValidationResult(true, null);
        }
        else
        {
            return new ValidationResult(false, R.FeeRecipsRefValidator_This_reference_already_exists);
        }
    }
}
