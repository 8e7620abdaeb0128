/*
 * Adds an optional approval id and a state string to the legal profile create form.
 */
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Organizations;

public record LegalProfileModel : LegalProfileCreateForm
{
    public Id? ApprovalId { get; set; }
    public string State { get; set; } = default!;
}
