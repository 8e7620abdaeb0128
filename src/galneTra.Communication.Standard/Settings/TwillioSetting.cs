/*
 * Holds one endpoint URI and is enabled only when that URI is non-null and absolute.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Communication.Standard.Settings;

public record TwillioSetting : ICanBeEnabled
{
    public Uri Uri { get; set; }
    public bool IsEnabled => Uri is {IsAbsoluteUri: true};
}
