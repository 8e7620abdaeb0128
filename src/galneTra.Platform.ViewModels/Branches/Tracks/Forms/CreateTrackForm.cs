/*
 * Form for creating a track: on top of the editable update fields it adds the owning school id and
 * nested creation forms for the education system and groups.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Platform.ViewModels.Branches.Groups.Forms;

namespace galneTra.Platform.ViewModels.Branches.Tracks.Forms;

public record CreateTrackForm : UpdateTrackForm
{
    /// <summary>
    /// Organization ID.
    /// </summary>
    public Id SchoolId { get; set; }

    /// <summary>
    /// Gets the form for education system.
    /// </summary>
    public new CreateEducationSystemForm? EducationSystem { get; set; }

    /// <summary>
    /// Gets the Groups.
    /// </summary>
    public ObservableCollection<CreateGroupForm> Groups { get; set; }


    public CreateTrackForm()
    {
        // Starts empty so groups can be added while the track is being created.
        Groups = [];
    }
}
