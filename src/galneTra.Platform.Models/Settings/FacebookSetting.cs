/*
 * Holds a key and secret, with AuthSetting passed as the third argument of the Setting attribute.
 */
using galneTra.Platform.Models.Settings.Definition;

namespace galneTra.Platform.Models.Settings;

[Setting(null, null, typeof(AuthSetting))]
public record FacebookSetting
{
    public String Key { get; set; }
    public String Secret { get; set; }
}
