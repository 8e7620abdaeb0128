/*
 * Adds staff and optional address references, both checked by IdValidation, to the job position
 * update fields; unlike the inherited fields, they are plain auto-properties.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Invariants;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Hr.Jobs.Forms;

public record CreateJobPositionForm : UpdateJobPositionForm
{
    /// <summary>
    /// fk with Staff
    /// </summary>
   
    [IdValidation]
    public Id StaffId { get; set; }

    /// <summary>
    /// fk with Address
    /// </summary>
    [IdValidation]
    public Id? AddressId { get; set; }
}
