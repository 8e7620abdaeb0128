/*
 * WPF validation rule for a payment reference: the trimmed value needs at least three characters
 * and must not already exist on the payment service.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using MaterialForms.Controls;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using System.Threading.Tasks;
using galneTra.Platform.ViewModels.Finance;

namespace galneTra.UI.Desktop.Shared.Extensions.Validators;

internal class TransactionNumberValidator : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var stringValue = ((string)value)?.Trim();
        if (stringValue.IsEmpty() || stringValue.Length < 3)
            return new ValidationResult(false, $"{R.Enter_at_least_3_characters}");

        bool exist = true;
        // Validate blocks on Wait until the server answers, and only a false answer makes the
        // value valid.
        Task.Run(async () => exist = await App.Get<galneTra.App.Sdk.Finances.PaymentClient>().NumberExistAsync((Id)stringValue)).Wait();
        if (!exist)
            return new ValidationResult(true, null);

        return new ValidationResult(false, $"{R.This_reference_already_exists}");
    }
}
