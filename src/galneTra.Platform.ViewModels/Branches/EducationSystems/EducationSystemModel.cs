/*
 * Extends the create form with the full Track and GradingSystem objects, so one record carries
 * both the editable fields and the related models for display. These two live in plain private
 * fields instead of going through the inherited Get/Set storage.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

using galneTra.Platform.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Platform.ViewModels.Branches.GradingSystems;
using galneTra.Platform.ViewModels.Branches.Tracks;

namespace galneTra.Platform.ViewModels.Branches.EducationSystems;

public record EducationSystemModel : CreateEducationSystemForm
{
    private TrackModel track;
    private GradingSystemModel gradingSystem;

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.EducationLevel))]
    public TrackModel Track { get => track; set => track = value; }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.GradingSystems))]
    public GradingSystemModel GradingSystem { get => gradingSystem; set => gradingSystem = value; }
}
