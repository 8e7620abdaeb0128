using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.ViewModels.Security.Privileges.Forms;

/// <summary>
/// A type representing information required to update a <see cref="Permission" /> information.
/// </summary>
/// <seealso cref="Permission" />
/// <seealso cref="PermissionCreateForm" />
/// <seealso cref="PermissionModel" />
public record PermissionUpdateForm : Model
{
    /// <inheritdoc />
    public override Id Id { get; set; }

	/// <summary>
	///     The short name (or title) for this permission.
	/// </summary>
	/// <value>
	///     The short name (or title) for this permission.
	/// </value>
	public string? Name { get; set; }

	/// <summary>
	///     The description for the permission.
	/// </summary>
	/// <value>
	///     The description for the permission.
	/// </value>
	public string? Description { get; set; }

	/// <summary>
	///     The date this permission should expire.
	///     <para>
	///         A <see langword="null" /> value indicates that this permission is perpetual until it
	///         is purposely revoked else a <see cref="DateTimeOffset" /> indicating the the date
	///         that this authorization expires.
	///     </para>
	/// </summary>
	/// <value>
	///     A <see langword="null" /> value indicates that this permission is perpetual until it
	///     is purposely revoked else a <see cref="DateTimeOffset" /> indicating the the date
	///     that this authorization expires.
	/// </value>
	public DateTimeOffset? ExpiresOn { get; set; }

	/// <summary>
	///     The Membership of this permission.
	/// </summary>
	/// <value>
	///     The Membership of this permission.
	/// </value>
	public virtual MembershipUpdateForm Membership { get; set; } = new();
}
