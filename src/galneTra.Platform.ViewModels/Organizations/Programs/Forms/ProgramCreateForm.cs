/*
 * Program creation form adding the owning organization id to the editable program fields.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;


namespace galneTra.Platform.ViewModels.Organizations.Programs.Forms
{
    public record ProgramCreateForm : ProgramUpdateForm
    {
        public Id OrganizationId { get; set; }
    }
}
