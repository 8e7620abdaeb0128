/*
 * Holds Azure Monitor settings: a resource id and an exclusion set that starts empty.
 */
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Telemetry;

[Setting]
public record AzureMonitorSetting
{
    public string ResourceId { get; set; }
    public HashSet<string> Exclude { get; set; } = [];
}
