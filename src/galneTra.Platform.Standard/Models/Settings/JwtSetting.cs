/*
 * Holds the settings for issuing JWTs and supplies a signing secret on demand. A secret assigned
 * through the setter is used first. Otherwise the first read of Secret loads one from the
 * credential store under the application name, and if none is stored it generates one and saves it
 * back. PrintMembers keeps the secret out of the record's ToString output.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Settings.Definition;
using galneTra.Platform.Standard.Win32;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting(ClassType = typeof(AuthSetting))]
public record JwtSetting
{
    #region Private

    private readonly Lazy<string> _lazySecret;
    private string? _secret;

    #endregion

    #region Constructors

    public JwtSetting()
    {
        // The Lazy caches its first result, so assigning Secret after the first read changes
        // _secret but not what the getter returns.
        _lazySecret = new Lazy<string>(() =>
        {
            if (_secret.IsEmpty()) 
            {
                _secret = WebCredentials.Get($"{Lang.AppName}.JwtSetting").Item2;
                
                if (_secret.IsEmpty())
                {
                    _secret = Randomizer.Generate(152).Replace("-", "");
                    WebCredentials.Set($"{Lang.AppName}.JwtSetting", "Secret", _secret);
                }
            }

            return _secret;
        });
    }

    #endregion

    #region Public

    public string Secret
    {
        get => _lazySecret.Value;
        set => _secret = value;
    }
    public string? Issuer { get; set; }

    /// <summary>
    /// Token Life Span
    /// </summary>
    public TimeSpan LifeSpan { get; set; }

    /// <summary>
    /// ToString shows the signing secret masked.
    /// </summary>
    protected virtual bool PrintMembers(System.Text.StringBuilder builder)
    {
        builder.Append($"Secret = ***, Issuer = {Issuer}, LifeSpan = {LifeSpan}");
        return true;
    }

    #endregion
}
