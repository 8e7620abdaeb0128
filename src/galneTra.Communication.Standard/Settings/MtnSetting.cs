/*
 * Holds two endpoint URIs for the Mtn provider and is enabled only when both are non-null absolute
 * URIs.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Communication.Standard.Settings;

public record MtnSetting : ICanBeEnabled
{
    public Uri Uri { get; set; }
    public Uri Aauth2Uri { get; set; }
    public bool IsEnabled => Uri is {IsAbsoluteUri: true} && Aauth2Uri is {IsAbsoluteUri: true};
}
