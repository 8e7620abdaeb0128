/*
 * Holds a campaign's editable fields, with every value read and written through Get and Set
 * instead of backing fields.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;

public record UpdateCampaignForm : Model, IHaveName, IHaveDescription
{
    /// <summary>
    /// MaxLength checks only non-null values, so a name left null passes this attribute.
    /// </summary>
    [MaxLength(200)]
    public string? Name { get => Get<string>(); set => Set(value); }
    [MaxLength(2048)]
    public string? Description { get => Get<string>(); set => Set(value); }
    /// <summary>
    /// Each of the six dates may be left null, and no attribute here relates a start to its end.
    /// </summary>
    public DateTime? StartOn { get => Get<DateTime?>(); set => Set(value); }
    public DateTime? EndsOn { get => Get<DateTime?>(); set => Set(value); }
    public DateTime? EnrollmentStart { get => Get<DateTime?>(); set => Set(value); }
    public DateTime? EnrollmentEnd { get => Get<DateTime?>(); set => Set(value); }
    public DateTime? AdmissionStart { get => Get<DateTime?>(); set => Set(value); }
    public DateTime? AdmissionEnd { get => Get<DateTime?>(); set => Set(value); }
}
