/*
 * Editable track fields: a required name and an optional education system form.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.ViewModels.Branches.EducationSystems.Forms;

namespace galneTra.Platform.ViewModels.Branches.Tracks.Forms;

public record UpdateTrackForm : Standard.Models.Model
{
    /// <summary>
    /// For name.
    /// </summary>
    [Required]
    public string Name
    {
        // Name is kept through the base model's Get and Set, not a backing field.
        get => Get<string>();
        set => Set(value);
    }
    /// <summary>
    /// Form of the education system.
    /// </summary>
    public UpdateEducationSystemForm? EducationSystem { get; set; }


  

}
