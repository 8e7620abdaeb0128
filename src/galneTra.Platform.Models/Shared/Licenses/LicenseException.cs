/*
 * Carries license failures as an Error whose Status is HTTP 402 Payment Required, whichever
 * constructor builds it. The limit constructor turns an entity kind and tier names into a
 * translated, readable message. It also keeps the raw limit and tier values on the exception for
 * callers to inspect. The other constructors take a ready title and detail, or wrap an inner
 * exception.
 */
namespace galneTra.Platform.Models.Shared.Licenses
{
    using System;
    using System.Net;
    using galneTra.Platform.Geo.Standard;
    using galneTra.Platform.Standard.Models;
    using Humanizer;

    /// <summary>
    /// Exception for license issues.
    /// </summary>
    public class LicenseException : Error
    {
        public LicenseException()
        {
            Status = HttpStatusCode.PaymentRequired;
        }

        /// <summary>
        /// Constructor for license limitation errors.
        /// </summary>
        /// <param name="entityKind">Limited entity kind.</param>
        /// <param name="currentLimit">Authorized limit.</param>
        /// <param name="maxLimit">Current usage limit.</param>
        /// <param name="pricingName">Current tier name.</param>
        /// <param name="suggestedPricing">Suggested pricing tier.</param>
        public LicenseException(string entityKind, int? currentLimit, int? maxLimit, string pricingName, string suggestedPricing)
            : base(title: Lang.License_limitation)
        {
            Title = Lang.License_limitation;

            // Fills the translated template: {0} is the limit, {1} is the kind's translated name
            // pluralised and lower-cased, {2} is the current tier, {3} is a line break and {4} is
            // the suggested tier. A kind whose resource reads "Student" appears as "students".
            Detail = string.Format(
                Lang.You_have_reached_the_maximum_number_of__0___1__allowed_by_your__2__license__3_Please_upgrade_your_license_to__4__to_continue_using_this_feature_,
                currentLimit,
                Lang.ResourceManager.GetString(name: entityKind)
                    .Pluralize()
                    .ToLower(),
                pricingName,
                Environment.NewLine,
                suggestedPricing);

            // Type keeps the raw entity kind, not its translated name.
            Type = entityKind;

            CurrentLimit = currentLimit;
            MaxLimit = maxLimit;
            PricingName = pricingName;
            SuggestedPricing = suggestedPricing;
            Status = HttpStatusCode.PaymentRequired;
        }

        public LicenseException(string title, string details)
            : base(title: title)
        {
            Title = title;
            Detail = details;
            Status = HttpStatusCode.PaymentRequired;
        }

        public LicenseException(string detail, Exception inner)
            : base(title: Lang.The_is_a_problem_with_the_license_, inner: inner)
        {
            // Title is set to the limitation text, while the base constructor receives the general
            // license-problem text.
            Title = Lang.License_limitation;
            Detail = detail;
            Status = HttpStatusCode.PaymentRequired;
        }

        public int? CurrentLimit { get; set; }

        public int? MaxLimit { get; set; }

        public string? PricingName { get; set; }

        public string? SuggestedPricing { get; set; }
    }
}
