using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Security.Memberships.Forms;

/// <summary>
/// A type representing information required to update a <see cref="Group"/> information.
/// </summary>
/// <seealso cref="Group" />
/// <seealso cref="GroupUpdateForm" />
/// <seealso cref="GroupCreateForm" />
/// <seealso cref="GroupModel" />
/// <seealso cref="GroupSearchForm" />
public record MembershipUpdateForm : Model;
