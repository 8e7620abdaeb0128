/*
 * Lists the email providers, each with a Display description naming its Lang resource key.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard;

namespace galneTra.Platform.ViewModels.Communication.Shared;

public enum KnownEmailProvider
{
    [Display(Description = "SendGrid", ResourceType = typeof(Lang))]
    SendGrid,
    [Display(Description = "Custom", ResourceType = typeof(Lang))]
    Custom
}
