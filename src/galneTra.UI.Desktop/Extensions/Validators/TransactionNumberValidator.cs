/*
 * Requires a payment reference of three or more trimmed characters that the server reports as
 * unused; a reference that is already recorded fails with a duplicate message.
 */
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Indentifier;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class TransactionNumberValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var theString = ((string)value)?.Trim();
            if (theString.IsEmpty() || theString.Length < 3)
                return new ValidationResult(false, Lang.Enter_at_least_3_characters);
            bool exist = true;
            // The server call runs on a pool thread and Validate waits for it; exist starts as
            // true, so only a reply of false lets the reference pass.
            Task.Run(async () => exist = await App.Get<PaymentClient>().NumberExistAsync(theString)).Wait();
            if (!exist)
                return new ValidationResult(true, null);
            return new ValidationResult(false, Lang.This_reference_already_exists);
        }
    }
}
