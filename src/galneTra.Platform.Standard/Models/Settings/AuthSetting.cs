/*
 * Gathers authentication settings: a public signup switch, Swagger login pairs, and JWT, Facebook,
 * Google and Azure AD sections, each section starting as a new instance.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;
[Setting]
public record AuthSetting
{
    public bool DisablePublicSignup { get; set; }
    /// <summary>
    /// No initializer, so this stays null until configured.
    /// </summary>
    public SwaggerUser[] SwaggerUsers { get; set; }
    public JwtSetting Jwt { get; set; } = new();
    public FacebookSetting Facebook { get; set; } = new();
    public GoogleSetting Google { get; set; } = new();
    public AzureAdSetting AzureAd { get; set; } = new();
    public record SwaggerUser(string Username, string Password);
}
