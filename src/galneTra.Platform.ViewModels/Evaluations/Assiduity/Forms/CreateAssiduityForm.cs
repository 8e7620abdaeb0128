/*
 * Adds account, schedule and staff identifiers, an optional event date and a full name to the
 * update form's attendance fields for recording a new entry.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Evaluations.Assiduity.Forms
{
    public record CreateAssiduityForm() : UpdateAssiduityForm, IHaveFullName
    {
        public Id AccountId { get; set; }

        public Id ScheduleId { get; set; }

        public Id StaffId { get; set; }

        public DateTimeOffset? EventDate { get; set; }

        public string FullName { get; set; }
    }
}
