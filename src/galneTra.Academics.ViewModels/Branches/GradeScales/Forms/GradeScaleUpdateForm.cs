/*
 * Update form for a grade scale that holds only Name, stored through Model's Get and Set under the
 * key "Name".
 */
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Branches.GradeScales.Forms;

public record GradeScaleUpdateForm : Model
{
  public string? Name
  {
    get => Get<string>("Name");
    set => Set(value, "Name");
  }
}
