/*
 * Declares an update form of four optional strings stored through Model's Get and Set, and a
 * create form that adds nothing to it.
 */
using galneTra.Platform.Standard.Models;
namespace galneTra.Platform.ViewModels.Shared.AuthPreferences.Forms;

public record AuthPreferenceCreateForm : AuthPreferenceUpdateForm;

public record AuthPreferenceUpdateForm : Model
{
 public String? FacebookId
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 public String? GoogleId
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 public String? Thumbnail
 {
  get => this.Get<String?>();set => this.Set(value);
 }
 public String? Picture
 {
  get => this.Get<String?>();set => this.Set(value);
 }
}
