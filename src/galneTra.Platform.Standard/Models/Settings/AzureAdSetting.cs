using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

/// <summary>
/// Credentials for signing in to Microsoft Entra ID, registered under the auth setting. All three
/// values are nullable, so callers must check them before use.
/// </summary>
[Setting(typeof(AuthSetting))]
public record AzureAdSetting
{
    /// <summary>
    /// The Microsoft Entra tenant ID used to authenticate requests.
    /// </summary>
    public string? TenantId { get; set; }

    /// <summary>
    /// The Application (client) ID used to authenticate requests.
    /// </summary>
    public string? ClientId { get; set; }

    /// <summary>
    /// The Client Secret used to authenticate requests.
    /// </summary>
    public string? ClientSecret { get; set; }
}
