/*
 * Checks a new staff number: the trimmed text needs three or more characters and must not already
 * belong to anyone on the server, in which case the owner's full name appears in the message.
 */
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Staffs;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class StaffMatriculeValidator : ValidationRule
    {
        public bool IsAdd { get; set; } = true;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var theString = ((string)value)?.Trim();
            // In edit mode the number is accepted as is, skipping both the length check and the
            // server lookup.
            if (!IsAdd) return new ValidationResult(true, null);
            if (theString.IsEmpty() || theString.Length < 3)
                return new ValidationResult(false, string.Format(Lang.Min__0__characters, 3));

            StaffModel theMan = null;
            // Runs the lookup on a pool thread and blocks until it finishes, because Validate must
            // return synchronously.
            Task.Run(async () => theMan = await App.Get<StaffClient>().ByNumberAsync(theString)).Wait();
            if (theMan != default)
                return new ValidationResult(false, string.Format(Lang._0__own_this_ID, theMan.Account.FullName));
            return new ValidationResult(true, null);
        }
    }
}
