/*
 * Empty base for the culture preference forms; the create form declares the fields.
 */
namespace galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;

using galneTra.Platform.Standard.Models;

public record CulturePreferenceUpdateForm : Model
{
}
