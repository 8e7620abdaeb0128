/*
 * Admission achievement view model that extends Model with a track name, a description and an
 * observable collection of SearchModel groups, all held as plain auto-properties.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared;

namespace galneTra.Academics.ViewModels.Admissions;

public record AchievementModel : Model
{
  public string? Track
  {
    get;
    set;
  }

  public string? Description
  {
    get;
    set;
  }

  public ObservableCollection<SearchModel>? Groups
  {
    get;
    set;
  }
}
