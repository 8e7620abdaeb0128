/*
 * Adds a grade scale's description, value, maximum and alpha label to the update form as plain
 * auto-properties, not through Model's Get and Set.
 */
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Branches.GradeScales.Forms;

public record GradeScaleCreateForm : GradeScaleUpdateForm
{
  public string? Description
  {
    get;
    set;
  }

  public double? Value
  {
    get;
    set;
  }

  public double Max
  {
    get;
    set;
  }

  public string? Alpha
  {
    get;
    set;
  }
}
