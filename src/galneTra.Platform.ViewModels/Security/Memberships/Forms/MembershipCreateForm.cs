using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Security.Privileges;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.ViewModels.Security.Memberships.Forms;

/// <summary>
/// A type representing information required to create a new <see cref="Group"/> information.
/// </summary>
/// <seealso cref="Group" />
/// <seealso cref="GroupUpdateForm" />
/// <seealso cref="GroupCreateForm" />
/// <seealso cref="GroupModel" />
/// <seealso cref="GroupSearchForm" />
public record MembershipCreateForm : MembershipUpdateForm
{
    /// <summary>
    /// The Id of assigned entity.
    /// <para>
    /// A <see langword="null" /> value indicates that this instance grants a general permission for
    /// the submitted action to be performed on all management resources.
    /// </para>
    /// <para>
    /// If <see cref="Entity" /> is <c>Global</c>, then the value of this
    /// field overrides the settings of this field. A <see langword="null" /> value indicates that
    /// the value of this field should be fetched from resource request when processing the entry.
    /// </para>
    /// </summary>
    /// <value>
    /// The Id of the entity that this permission is assigned to.
    /// </value>
    public Id? EntityId { get; set; }

    /// <summary>
	/// The entity that is the target of this permission.
	/// <para>
	/// When the target is <c>Global</c>, the <see cref="EntityId"/> is set to <see langword="null"/> else the
	/// target is set to the entity Id. The <c>Global</c> target give this permission maximum privilege,
    /// </para>
	/// </summary>
	/// <value>
	/// The entity that is the target of this permission.
    /// <para>
    /// When the target is <c>Global</c>, the <see cref="EntityId"/> is set to <see langword="null"/> else the
    /// target is set to the entity Id. The <c>Global</c> target give this permission maximum privilege,
    /// </para>
	/// </value>
	/// <seealso cref="Course" />
	/// <seealso cref="Session" />
	/// <seealso cref="Account" />
	/// <seealso cref="Entity" />
	/// <seealso cref="Module" />
	/// <seealso cref="Team" />
	/// <seealso cref="Group" />
    public EntityKind Entity { get; set; }

	/// <summary>
	/// The action that is permitted on the allowed entries of this permission.
	/// </summary>
	/// <value>
	/// The action that is permitted on the allowed entries of this permission.
    /// <para>
    /// A <see langword="null"/> value indicates the action should be fetched as permission is evaluated.
    /// </para>
	/// </value>
	public EntityAction? Action { get; set; }

    /// <summary>
	/// The collection of identifiers of <see cref="Account"/> that are granted this permission.
	/// </summary>
	/// <value>
	/// The collection of identifiers of <see cref="Account"/> that are granted this permission.
	/// </value>
	public HashSet<Id> Accounts { get; set; }

    /// <summary>
		///     The collection of identifiers of <see cref="Group" /> that are granted this permission.
		/// </summary>
		/// <value>
		///     The collection of identifiers of <see cref="Group" /> that are granted this permission.
		/// </value>
	public HashSet<Id> Groups { get; set; }
}
