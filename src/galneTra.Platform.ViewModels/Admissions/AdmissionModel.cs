/*
 * Extends the create admission form with the Ids of the student, group and campaign, their display
 * text, the state of the admission's action and its requirement list. State is filled from the
 * nested path Action.State.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.ReModeling.Map;
using galneTra.Platform.Standard.Views.Controls;
using galneTra.Platform.ViewModels.Admissions.Forms;

using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Admissions;

public record AdmissionModel : CreateAdmissionForm
{
    public Id StudentId { get; set; }
    public Id GroupId { get; set; }
    public Id CampaignId { get; set; }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Track))]
    public string Track { get; set; }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Group))]
    public string Group { get; set; }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Campaign))]
    public string Campaign { get; set; }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.StudentId))]
    public string Matricule { get; set; }

    [MapFrom("Action.State")]
    public Standard.Models.Processing.ActionState State { get; set; }

    /// <summary>
    /// Excluded from mapping. It starts as an empty collection, so it is never null unless
    /// something sets it to null.
    /// </summary>
    [IgnoreMap]
    public ObservableCollection<AdmissionReqModel> Reqs { get; set; } = [];
}
