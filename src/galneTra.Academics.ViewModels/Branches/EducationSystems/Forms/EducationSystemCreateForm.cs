/*
 * Creation form for an education system that adds three fields to the update form's fields: a
 * grading system id, an optional education level and a non-nullable study system.
 */
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using galneTra.Academics.ViewModels.Schools.Enums;
using galneTra.Platform.Standard.Models.Attributes;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;

public record EducationSystemCreateForm : EducationSystemUpdateForm
{
  [Id]
  public Id? GradingSystemId
  {
    get;
    set;
  }

  public EducationLevel? Level
  {
    get;
    set;
  }

  public StudySystem StudySystem
  {
    get;
    set;
  }
}
