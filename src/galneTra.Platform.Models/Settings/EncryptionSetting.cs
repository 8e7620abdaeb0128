/*
 * Holds the single key used for database encryption.
 */
using galneTra.Platform.Models.Settings.Definition;

namespace galneTra.Platform.Models.Settings;

[Setting]
public record EncryptionSetting
{
    public String DbEncryptionKey { get; set; }
}
