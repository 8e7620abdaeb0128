/*
 * Has the same key and secret shape and AuthSetting attribute as FacebookSetting, plus a reCAPTCHA
 * secret.
 */
using galneTra.Platform.Models.Settings.Definition;

namespace galneTra.Platform.Models.Settings;

[Setting(null, null, typeof(AuthSetting))]
public record GoogleSetting
{
    public String Key { get; set; }
    public String Secret { get; set; }
    public String RecaptchaSecret { get; set; }
}
