/*
 * Groups the keys for Application Insights and IpStack with a token lifetime held as a TimeSpan.
 */
using galneTra.Platform.Models.Settings.Definition;

namespace galneTra.Platform.Models.Settings;

[Setting]
public record ExternalServicesSetting
{
    public String ApplicationInsightsId { get; set; }
    public String ApplicationInsightsSecret { get; set; }
    public String IpStackKey { get; set; }
    /// <summary>
    /// Stays TimeSpan.Zero unless it is set.
    /// </summary>
    public TimeSpan TokenLifeSpan { get; set; }
}
