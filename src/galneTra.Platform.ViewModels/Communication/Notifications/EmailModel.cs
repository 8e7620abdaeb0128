using galneTra.Platform.Standard.Models.Settings;

using Swashbuckle.AspNetCore.Annotations;

namespace galneTra.Platform.ViewModels.Communication.Notifications;

/// <summary>
/// Represents a bot that responsible for emailing people an important information.
/// </summary>
[SwaggerSchema(Title = "Email model", Required = [nameof(SupportEmail), nameof(SupportTeam)])]
public record EmailModel : BusinessSetting
{
    /// <summary>
    /// Gets or sets the unique identifier for the sender.
    /// </summary>
    [SwaggerSchema("The unique identifier for the email", Title = nameof(Id))]
    public long? Id { get; set; }

    /// <summary>
    /// Gets or sets the title of the recipient.
    /// </summary>
    [SwaggerSchema("The recipient's title", Title = nameof(Title))]
    public string? Title { get; set; }

    /// <summary>
    /// Gets or sets the recipient's fullname.
    /// </summary>
    [SwaggerSchema("The recipient's fullname", Title = nameof(FullName))]
    public string? FullName { get; set; }

    /// <summary>
    /// Gets or sets the URL that you are leaving.
    /// </summary>
    [SwaggerSchema("The URI that you are leaving", Title = nameof(Referrer))]
    public Uri? Referrer { get; set; }

    /// <summary>
    /// Gets or sets the URL that you are linked to target.
    /// </summary>
    [SwaggerSchema("The URI that you are linked to target", Title = nameof(Host))]
    public Uri? Host { get; set; }

    /// <summary>
    /// Gets or sets the email address that the recipient can contact the organization's team.
    /// </summary>
    [SwaggerSchema("The email address that the recipient can contact the organization's team", Title = nameof(SupportEmail))]
    public string? SupportEmail { get; set; }

    /// <summary>
    /// Gets or sets the optional support team.
    /// </summary>
    [SwaggerSchema("The optional support team", Title = nameof(SupportTeam))]
    public string? SupportTeam { get; set; }
}
