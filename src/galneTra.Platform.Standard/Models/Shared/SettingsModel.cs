/*
 * Extends the business settings with public Facebook, Google and Stripe keys and an untyped
 * Settings object.
 */
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.Extensions.Primitives;
using System.Text.Json.Serialization;

namespace galneTra.Platform.Standard.Models.Shared;

public record SettingsModel : BusinessSetting
{
    public PublicKeys Keys { get; set; }
    public object? Settings { get; set; }
    public record PublicKeys
    {
        public string? Facebook { get; set; }
        public string? Google { get; set; }
        public string? Stripe { get; set; }
    }
}
