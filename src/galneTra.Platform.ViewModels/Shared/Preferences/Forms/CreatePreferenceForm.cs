/*
 * Adds a required account, an optional culture and a list of email addresses to the preference
 * update fields.
 */
using System.Collections.Generic;

using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Shared.Preferences.Forms;

public record CreatePreferenceForm : UpdatePreferenceForm
{
	public Id? CultureId { get; set; }

	public Id AccountId { get; set; }

	public List<string> Emails { get; set; }
}
