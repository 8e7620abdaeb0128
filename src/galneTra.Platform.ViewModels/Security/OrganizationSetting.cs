/*
 * Holds an organization's flags for enabling SMS and email.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Security;

public record OrganizationSetting : Model
{
	public bool IsSmsEnabled { get; set; }

	public bool IsEmailEnabled { get; set; }
}
