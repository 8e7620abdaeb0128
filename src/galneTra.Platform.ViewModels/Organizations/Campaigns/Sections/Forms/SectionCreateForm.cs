/*
 * Adds an organization identifier to the section update form for creation.
 */
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Organizations.Campaigns.Sections.Forms;

public record SectionCreateForm : SectionUpdateForm
{
    public Id OrganizationId { get; set; }
}
