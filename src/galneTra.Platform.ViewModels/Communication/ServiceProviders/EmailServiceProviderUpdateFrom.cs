using galneTra.Platform.Standard.Models;

using Swashbuckle.AspNetCore.Annotations;

using System.ComponentModel.DataAnnotations.Schema;

using ValidationMessageResources = galneTra.Platform.ViewModels.Resources.ValidationMessages;

namespace galneTra.Platform.ViewModels.Communication.ServiceProviders;

/// <summary>
/// Represents the body for an <c>UPDATE</c> request of an email service provider.
/// </summary>
[SwaggerSchema(Title = "Email service provider's update form", Required = new[] { nameof(Name), nameof(IsEnabled), nameof(Rating) })]
public record EmailServiceProviderUpdateFrom : Model
{
    /// <summary>
    /// Gets or sets the new email service provider's name.
    /// </summary>
    /// <remarks>
    /// This property is <b><u>required</u></b>.
    /// </remarks>
    [CustomValidation(NotNull = false, CanBeEmpty = false, CanBeWhiteSpace = false, MaxLength = 30, RegularExpression = ValidationConstant.DefaultRegexPattern, ErrorMessageResourceType = typeof(ValidationMessageResources), ErrorMessageResourceName = nameof(ValidationMessageResources.Length))]
    [SwaggerSchema("The new email service provider's name", Title = nameof(Name))]
    public string? Name { get; set; }

    /// <summary>
    /// Gets or sets a boolean-based value that determines whether the email service provider will be active or inactive.
    /// </summary>
    [SwaggerSchema("A boolean value indication whether the email service provider is active or inactive", Title = nameof(IsEnabled))]
    public bool IsEnabled { get; set; }

    /// <summary>
    /// Gets or sets the rating of the email service provider.
    /// </summary>
    [CustomValidation(NotNull = true, CanBeEmpty = false, CanBeWhiteSpace = false, RegularExpression = ValidationConstant.NumericRegexPattern, ErrorMessageResourceType = typeof(ValidationMessageResources), ErrorMessageResourceName = nameof(ValidationMessageResources.Length))]
    [SwaggerSchema("The email service provider's rating", Title = nameof(Rating))]
    public int Rating { get; set; }

    /// <summary>
    /// Gets or sets the server name.
    /// </summary>
    /// <remarks>
    /// This property is <b><u>required</u></b>.
    /// </remarks>
    [CustomValidation(NotNull = false, CanBeEmpty = false, CanBeWhiteSpace = false, RegularExpression = ValidationConstant.AlphabetRegexPattern, MaxLength = 50, ErrorMessageResourceType = typeof(ValidationMessageResources), ErrorMessageResourceName = nameof(ValidationMessageResources.Length))]
    [SwaggerSchema("The server name", Title = nameof(Server))]
    public string? Server { get; set; }

    /// <summary>
    /// Gets or sets the port number of the host SMTP.
    /// </summary>
    /// <remarks>
    /// A valid port number range from <c>0-65535</c>.
    /// </remarks>
    [CustomValidation(NotNull = false, CanBeEmpty = false, CanBeWhiteSpace = false, RegularExpression = ValidationConstant.AlphaNumericRegexPattern, MaxLength = 5, ErrorMessageResourceType = typeof(ValidationMessageResources), ErrorMessageResourceName = nameof(ValidationMessageResources.Length))]
    [SwaggerSchema("The port number of the host SMTP", Title = nameof(Port))]
    public int Port { get; set; }

    /// <summary>
    /// Gets or sets a boolean-based value that determines if secured or unsecured connection will be used.
    /// </summary>
    [SwaggerSchema("A boolean value indicating whether a secured connection is used", Title = nameof(UseSSl))]
    public bool UseSSl { get; set; }

    /// <summary>
    /// Gets or sets the email login.
    /// </summary>
    /// <remarks>
    /// This property is <b><u>required</u></b>.
    /// </remarks>
    [CustomValidation(NotNull = false, CanBeEmpty = false, CanBeWhiteSpace = false, RegularExpression = ValidationConstant.DefaultRegexPattern, MaxLength = 50, ErrorMessageResourceType = typeof(ValidationMessageResources), ErrorMessageResourceName = nameof(ValidationMessageResources.Length))]
    [SwaggerSchema("The email login", Title = nameof(Login))]
    public string? Login { get; set; }

    /// <summary>
    /// Gets or sets the email password.
    /// </summary>
    /// <remarks>
    /// This property is <b><u>required</u></b>.
    /// </remarks>
    [CustomValidation(NotNull = false, CanBeEmpty = false, CanBeWhiteSpace = false, RegularExpression = ValidationConstant.DefaultRegexPattern, MaxLength = ValidationConstant.MaxBCryptLength, ErrorMessageResourceType = typeof(ValidationMessageResources), ErrorMessageResourceName = nameof(ValidationMessageResources.Length))]
    [SwaggerSchema("The email password", Title = nameof(Password))]
    public string? Password { get; set; }

    /// <summary>
    /// Gets or sets a description associated with the email service.
    /// </summary>
    [NotMapped]
    [CustomValidation(NotNull = false, CanBeEmpty = false, CanBeWhiteSpace = false, RegularExpression = ValidationConstant.DefaultRegexPattern, MaxLength = ValidationConstant.MaxSummaryTextLength, ErrorMessageResourceType = typeof(ValidationMessageResources), ErrorMessageResourceName = nameof(ValidationMessageResources.Length))]
    [SwaggerSchema("A description associated with the email", Title = nameof(Description))]
    public string? Description { get; set; }
}
