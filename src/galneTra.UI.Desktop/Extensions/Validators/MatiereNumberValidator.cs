/*
 * Checks a course code: when adding, the trimmed text must have at least three characters, while
 * in edit mode every value passes.
 */
using galneTra.App.Sdk.Programs;
using galneTra.Platform.Geo.Standard;
using System;
using System.Globalization;
using System.Windows.Controls;

using static galneTra.Platform.Standard.Extensions.GenericExtensions;
using static galneTra.Platform.Standard.Models.Pagination;

namespace galneTra.UI.Desktop.Extensions.Validators
{
    internal class MatiereNumberValidator : ValidationRule
    {
        /// <summary>
        /// Set to false when editing an existing record; the length check then never runs and any
        /// text is accepted.
        /// </summary>
        public bool IsAdd { get; set; } = true;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string s = ((string)value)?.Trim();
            if (!IsAdd) return new ValidationResult(true, null);
            if (s.IsEmpty() || s.Length < 3)
                return new ValidationResult(false, Lang.MatiereNumberValidator_code_not_valid);
            return new ValidationResult(true, null);
        }
    }
}
