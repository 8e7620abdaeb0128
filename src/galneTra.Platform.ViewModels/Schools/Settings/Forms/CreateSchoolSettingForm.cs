/*
 * Creation form for school settings in which each preference is either linked by an existing Id or
 * created from a nested form.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.ViewModels.Schools.Settings.Forms;

public record CreateSchoolSettingForm : UpdateSchoolSettingForm
{
    // Optional: If provided, the client wants to LINK an existing preference.
    public Id? CultureId { get; set; }

    // If CultureId is null, the client wants to CREATE this new object and link it.
    public CreateCulturePreferenceForm? Culture { get; set; }
    /// <summary>
    /// Same link-or-create choice as CultureId, applied to the academic preference.
    /// </summary>
    public Id? AcademicId { get; set; }

    // If AcademicId is null, the client wants to CREATE this new object and link it.
    public CreateAcademicPreferenceForm? Academic { get; set; }
}
