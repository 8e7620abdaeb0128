/*
 * Names the supported e-mail providers, with localized descriptions.
 */
using System.ComponentModel.DataAnnotations;
using Res = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.Models.Communication.Enums;

public enum KnownEmailProvider
{
    /// <summary>
    /// The first provider is zero, so an unset field selects it rather than Custom.
    /// </summary>
    [Display(Description = "SendGrid", ResourceType = typeof(Res))]
    SendGrid = 0,

    [Display(Description = "Custom", ResourceType = typeof(Res))]
    Custom = 1,
}
