/*
 * Accepts a reference of at least three trimmed characters only when the payment client reports
 * that no payment with that number exists.
 */
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using MaterialForms;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

public class InvoiceRefValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        string? reference = ((string?)value)?.Trim();

        if (reference.IsEmpty() || reference?.Length < 3) // arbitrary minimum length
        {
            return new ValidationResult(false, string.Format(R.The_minimum_is__0_, 3));
        }

        bool exist = true;
        // If the lookup throws, Wait raises an AggregateException that leaves Validate instead of
        // becoming a validation result.
        Task.Run(async () =>
        {
            exist = await
        App.Get<galneTra.App.Sdk.Finances.PaymentClient>().NumberExistAsync((Id)reference);
        }).Wait();

        if (!exist)
        {
            return new ValidationResult(true, null);
        }
        else
        {
            return new ValidationResult(false, R.This_reference_already_exists);
        }
    }
}
