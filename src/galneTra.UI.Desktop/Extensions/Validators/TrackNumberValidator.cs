/*
 * Checks a track number: empty text passes, a single character fails, and longer text goes to the
 * server and fails if a track with that number already exists.
 */
using galneTra.App.Sdk.Branches;
using galneTra.Platform.Geo.Standard;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class TrackNumberValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string name = ((string)value)?.Trim();
            if (name.IsEmpty()) return new ValidationResult(true, string.Empty);
            if (name.Length < 2)
                return new ValidationResult(false, Lang.TrackNumberValidator_enter_at_least_2_characters);
            bool exist = false;
            // Blocks on a pool-thread task because validation must return synchronously; exist
            // stays false unless the server says the number is taken.
            Task.Run(async () => exist = await App.Get<TrackClient>().NumberExistAsync(name)).Wait();
            if (exist)
                return new ValidationResult(false, Lang.TrackNumberValidator_Track_of_the_same_code_exist);
            return new ValidationResult(true, null);
        }
    }
}
