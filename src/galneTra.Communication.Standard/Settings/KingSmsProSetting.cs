/*
 * Carries one Uri; IsEnabled is true only for a non-null, absolute Uri.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Communication.Standard.Settings;

public record KingSmsProSetting : ICanBeEnabled
{
    public Uri Uri { get; set; }
    public bool IsEnabled => Uri is {IsAbsoluteUri: true};
}
