using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Platform.ViewModels.Security.Privileges;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.ViewModels.Security.Memberships;

/// <summary>
/// A <see langword="record"/> type representing information of a membership. This type extends
/// <see cref="MembershipCreateForm"/>.
/// </summary>
[SwaggerExclude]
public record MembershipModel : MembershipCreateForm, IHaveName, IHaveDescription
{
	/// <summary>
	/// The Id of the related team on which this group is created.
	/// <para>
	/// A <see langword="null" /> value indicates that the group is a
	/// personal group else this group is created on a team and owned by
	/// the team and its constituents.
	/// </para>
	/// </summary>
	/// <value>
	/// The Id of the related team on which this group is created.
	/// </value>
	/// <seealso cref="GroupCreateForm.Team" />
	public Id? TeamId { get; set; }

	/// <summary>
	///     The display name or the short name used for this group.
	/// </summary>
	/// <value>
	///     The display name or the short name used for this group.
	/// </value>
	public string? Name { get; set; }

	/// <summary>
	///     A comprehensive statement describing the purpose of this group.
	///     This field complements the <see cref="Name" />.
	/// </summary>
	/// <value>
	///     A comprehensive statement describing the purpose of this group.
	///     This field complements the <see cref="Name" />.
	/// </value>
	/// <seealso cref="Name" />
	public string? Description { get; set; }
}
