using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Settings;

public record KeyVaultSetting : ICanBeEnabled, IHaveKeySecret
{
    #region Public

    public Uri? Uri { get; set; }

    /// <summary>
    /// A full key identifier, including a version number.
    /// </summary>
    public Uri KeyIdentifier { get; set; }

    /// <summary>
    /// A directory ID for an Azure Active Directory tenant, in RFC 4122 format
    /// </summary>
    public string? TenantId { get; set; }

    /// <summary>
    /// Application Registration Id
    /// </summary>
    public string? Key { get; set; }

    /// <summary>
    /// Application registration key secret
    /// </summary>
    public string? Secret { get; set; }

    /// <summary>
    /// Enabled when there is a Uri or credentials are provided.
    /// </summary>
    public bool IsEnabled => Uri.NotEmpty() || TenantId.NotEmpty() && Key.NotEmpty() && Secret.NotEmpty();

    #endregion
}
