/*
 * Adds creation data to a team form: an optional parent team and a membership create form.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;

namespace galneTra.Platform.ViewModels.Hr.Staffs;

public record TeamCreateForm : TeamUpdateForm
{
    public Id? ParentId { get; set; }
    public MembershipCreateForm Membership { get; set; } = default!;
}
