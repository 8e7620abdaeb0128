using galneTra.Platform.ViewModels.Communication.Shared;

using Swashbuckle.AspNetCore.Annotations;

using ValidationMessageResources = galneTra.Platform.ViewModels.Resources.ValidationMessages;

namespace galneTra.Platform.ViewModels.Communication.ServiceProviders;

/// <summary>
/// Represents the body for the <c>POST</c> request.
/// </summary>
[SwaggerSchema(Title = "Email service provider creation form", Required = new[] { nameof(OrganizationId), nameof(Name), nameof(EmailProvider), nameof(IsEnabled), nameof(Rating) })]
public record EmailServiceProviderCreateFrom : EmailServiceProviderUpdateFrom
{
    /// <summary>
    /// Gets or sets a unique identifier associated with the organization.
    /// </summary>
    /// <remarks>
    /// This property is <b><u>required</u></b>.
    /// </remarks>
    [CustomValidation(NotNull = true, CanBeEmpty = false, CanBeWhiteSpace = false, RegularExpression = ValidationConstant.NumericRegexPattern, MaxLength = 19, ErrorMessageResourceType = typeof(ValidationMessageResources), ErrorMessageResourceName = nameof(ValidationMessageResources.Length))]
    [SwaggerSchema("The unique identifier for the organization", Title = nameof(OrganizationId))]
    public long OrganizationId { get; set; }

    /// <summary>
    /// Gets or sets the email provider.
    /// </summary>
    /// <remarks>
    /// <ul>
    /// <li>
    ///    <c>ExchangeEmailProvider</c>
    /// </li>
    /// <li>
    ///    <c>GmailGoogleWorkspaceEmailProvider</c>
    /// </li>
    /// <li>
    ///    <c>MicrosoftOutlookMicrosoft365EmailProvider</c>
    /// </li>
    /// <li>
    ///    <c>OracleEmailProvider</c>
    /// </li>
    /// <li>
    ///    <c>SendGridEmailProvider</c>
    /// </li>
    /// <li>
    ///    <c>TitanEmailProvider</c>
    /// </li>
    /// <li>
    ///    <c>YahooMailEmailProvider</c>
    /// </li>
    /// <li>
    ///    <c>ZimbraEmailProvider</c>
    /// </li>
    /// <li>
    ///    <c>ZohoMailEmailProvider</c>
    /// </li>
    /// </ul>
    /// </remarks>
    [CustomValidation(NotNull = true, CanBeEmpty = false, CanBeWhiteSpace = false, RegularExpression = ValidationConstant.DefaultRegexPattern, MaxLength = 50, ErrorMessageResourceType = typeof(ValidationMessageResources), ErrorMessageResourceName = nameof(ValidationMessageResources.Length))]
    [SwaggerSchema("The email provider", Title = nameof(EmailProvider))]
    public KnownEmailProvider EmailProvider { get; set; }
}
