/*
 * Adds four optional text values, a processing state and an observable list of requirement entries
 * to the inherited create-form fields, all with public setters.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using galneTra.Academics.ViewModels.Admissions.Forms;
using galneTra.Platform.Standard.Models.Attributes;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Academics.ViewModels.Admissions;

public record AdmissionModel : AdmissionCreateForm
{
  public string? Track
  {
    get;
    set;
  }

  public string? Group
  {
    get;
    set;
  }

  public string? Campaign
  {
    get;
    set;
  }

  public string? Matricule
  {
    get;
    set;
  }

  /// <summary>
  /// A new admission starts in the Defined state, and Reqs starts empty rather than null.
  /// </summary>
  public ActionState State
  {
    get;
    set;
  }
  = ActionState.Default;

  /// <summary>
  /// A copy made with "with" shares this same collection instance, and record equality compares it
  /// by reference, so models holding separate but identical lists are unequal; the setter also
  /// accepts null.
  /// </summary>
  public ObservableCollection<AdmissionReqModel>? Reqs
  {
    get;
    set;
  }
  = new ObservableCollection<AdmissionReqModel>();
}
