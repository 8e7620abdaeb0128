/*
 * Update form for school settings that holds optional culture and academic preference children.
 * The create form and the read model each redeclare both children with richer types, hiding these.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;

namespace galneTra.Platform.ViewModels.Schools.Settings.Forms;

public record UpdateSchoolSettingForm : Model
{
    /// <summary>
    /// Common Use Cases: When all the children are in related table, the same as they are in object
    /// When having everything in flat property
    /// 
    /// As a server side, 
    /// we CANNOT store everything in flat property because we support single inheritance 
    /// and CONVENTION over configuration for EF Core.
    /// So we always need to sync from flat property to inherited object before use them. 
    /// Either on the client side or on the server side.
    /// 
    /// When we clone native object, those child are null, we need to mark the link to special link sheet
    /// API for saving, basically split the process into 2 steps.
    /// </summary>
    public UpdateCulturePreferenceForm? Culture { get; set; }

    /// <summary>
    /// CreateSchoolSettingForm hides this with its own Academic, so assigning through a
    /// derived-typed reference leaves this property as it was, and a base-typed reader still sees
    /// its own value.
    /// </summary>
    public UpdateAcademicPreferenceForm? Academic { get; set; }
}
