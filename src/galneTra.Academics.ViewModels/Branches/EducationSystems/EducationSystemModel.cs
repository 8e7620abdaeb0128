/*
 * Full education system view model: it extends the create form, keeping every form field including
 * GradingSystemId, and adds the loaded TrackModel and GradingSystemModel objects.
 */
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Branches.Tracks;

namespace galneTra.Academics.ViewModels.Branches.EducationSystems;

public record EducationSystemModel : EducationSystemCreateForm
{
  public TrackModel? Track
  {
    get;
    set;
  }

  public GradingSystemModel? GradingSystem
  {
    get;
    set;
  }
}
