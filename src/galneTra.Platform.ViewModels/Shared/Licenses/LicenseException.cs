using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Humanizer;
using System.Diagnostics.CodeAnalysis;
using System.Net;

namespace galneTra.Platform.ViewModels.Shared.Licenses;

/// <summary>
/// Represents an exception related to license validation or enforcement.
/// This exception is typically thrown when a license constraint or limitation is encountered,
/// providing detailed metadata about the license issue including current and maximum limits,
/// pricing details, and suggestions for license adjustments or upgrades.
/// </summary>
public class LicenseException : Error
{
    /// <summary>
    /// Represents an exception that is thrown when there is an issue with license enforcement 
    /// or validation, typically occurring when a product or service uses a license with 
    /// constraints or limitations that are violated.
    /// </summary>
    public LicenseException()
    {
        Status = HttpStatusCode.PaymentRequired;
    }

    /// <summary>
    /// Exception thrown when a license-related constraint is encountered,
    /// such as exceeding the allowed limit for a specific entity type.
    /// Provides detailed information about the type of entity, current limit,
    /// maximum limit, pricing details, and recommendations for an upgrade.
    /// </summary>
    [SetsRequiredMembers]
    public LicenseException(string entityKind,
      int? currentLimit, int? maxLimit,
      string? pricingName, string? suggestedPricing)
      : base(Lang.License_limitation)
    {
        Title = Lang.License_limitation;
        // Placeholders: {0} is currentLimit, {1} is the resource text for entityKind, pluralized
        // and lowercased, {2} is pricingName, {3} a line break and {4} suggestedPricing. If no
        // resource matches entityKind, {1} is null and prints as empty text.
        Detail = string.Format(Lang.You_have_reached_the_maximum_number_of__0___1__allowed_by_your__2__license__3_Please_upgrade_your_license_to__4__to_continue_using_this_feature_,
          currentLimit, Lang.ResourceManager.GetString(entityKind)?.Pluralize().ToLower(),
          pricingName, Environment.NewLine, suggestedPricing);
        // Type holds the raw entityKind key, the same key used for the resource lookup above, not
        // its translated text.
        Type = entityKind;
        CurrentLimit = currentLimit;
        MaxLimit = maxLimit;
        PricingName = pricingName;
        SuggestedPricing = suggestedPricing;
        // Every constructor sets PaymentRequired, so each LicenseException reports status 402
        // however it is built. A new constructor must set it too.
        Status = HttpStatusCode.PaymentRequired;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseException"/> class.
    /// </summary>
    /// <param name="title">The title associated with the exception, providing a summary of the license limitation or issue.</param>
    /// <param name="details">A detailed message describing the specifics of the license-related issue.</param>
    [SetsRequiredMembers]
    public LicenseException(string title, string details)
      : base(title)
    {
        // The title is used both as the base message and as Title, so both show the same text.
        Title = title;
        Detail = details;
        Status = HttpStatusCode.PaymentRequired;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseException"/> class.
    /// </summary>
    /// <param name="detail">Provides detailed information about the exception.</param>
    /// <param name="inner">The inner exception that caused this license exception.</param>
    [SetsRequiredMembers]
    public LicenseException(string detail, Exception inner)
      : base(Lang.The_is_a_problem_with_the_license_, inner)
    {
        // The base message is the generic license problem text, while Title is the limitation
        // text; callers reading the message and the title will see different wording.
        Title = Lang.License_limitation;
        Detail = detail;
        Status = HttpStatusCode.PaymentRequired;
    }

    /// <summary>
    /// Represents the current limit value for a specific license-related constraint.
    /// Typically used to specify the allowable maximum number of a specific entity or resource type
    /// under the current license configuration.
    /// </summary>
    public int? CurrentLimit { get; set; }

    /// <summary>
    /// Gets or sets the maximum allowable limit for a specific license-related resource or entity.
    /// This value represents the upper boundary for usage or access, as defined by the license agreement,
    /// and is typically associated with enforcement of licensing constraints.
    /// </summary>
    public int? MaxLimit { get; set; }

    /// <summary>
    /// Gets or sets the name of the current pricing plan associated with the license.
    /// This value is used to identify the specific pricing tier or plan under
    /// which a license is being utilized, which might be referenced or altered
    /// during license validation or upgrading processes.
    /// </summary>
    public string? PricingName { get; set; }

    /// <summary>
    /// Gets or sets the suggested pricing plan for upgrading the license.
    /// This property provides information about a recommended pricing option
    /// that can be utilized to resolve license-related limitations.
    /// </summary>
    public string? SuggestedPricing { get; set; }
}
