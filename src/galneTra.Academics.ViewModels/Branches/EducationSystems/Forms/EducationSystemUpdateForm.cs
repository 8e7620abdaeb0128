/*
 * Editable education system fields shared by the create form and the full model. Every property
 * reads and writes through the base Model's Get and Set rather than a backing field. Each call
 * uses a key string equal to its property name.
 */
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;

public record EducationSystemUpdateForm : Model
{
  public string? Name
  {
    get => Get<string>("Name");
    set => Set(value, "Name");
  }

  public string? Description
  {
    get => Get<string>("Description");
    set => Set(value, "Description");
  }

  public string? LevelName
  {
    get => Get<string>("LevelName");
    set => Set(value, "LevelName");
  }

  /// <summary>
  /// Typed as int? in both the property and the Get call, so a duration can be absent instead of
  /// being forced to zero.
  /// </summary>
  public int? Duration
  {
    get => Get<int?>("Duration");
    set => Set(value, "Duration");
  }

  public string? Specialization
  {
    get => Get<string>("Specialization");
    set => Set(value, "Specialization");
  }

  public string? GradeNaming
  {
    get => Get<string>("GradeNaming");
    set => Set(value, "GradeNaming");
  }

  public string? Diploma
  {
    get => Get<string>("Diploma");
    set => Set(value, "Diploma");
  }

  /// <summary>
  /// Each of the four boolean flags passes false to Get along with its key. Their non-nullable type
  /// means they never report an unset state.
  /// </summary>
  public bool PreviewLevelCompleteRequire
  {
    get => Get("PreviewLevelCompleteRequire", false);
    set => Set(value, "PreviewLevelCompleteRequire");
  }

  public bool ParallelGroupAllowed
  {
    get => Get("ParallelGroupAllowed", false);
    set => Set(value, "ParallelGroupAllowed");
  }

  public bool ParallelTrackAllowed
  {
    get => Get("ParallelTrackAllowed", false);
    set => Set(value, "ParallelTrackAllowed");
  }

  public bool ParallelSectionAllowed
  {
    get => Get("ParallelSectionAllowed", false);
    set => Set(value, "ParallelSectionAllowed");
  }
}
