using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using System.ComponentModel.DataAnnotations.Schema;
using static galneTra.Platform.Standard.Validation.ValidationExtensions;

namespace galneTra.Platform.ViewModels.Security.Privileges.Forms;

/// <summary>
///     A type representing information required to create a new <see cref="Permission" /> information.
/// </summary>
/// <seealso cref="Permission" />
/// <seealso cref="PermissionUpdateForm" />
/// <seealso cref="PermissionModel" />
public record PermissionCreateForm : PermissionUpdateForm
{
    /// <inheritdoc />
    public PermissionCreateForm()
    {
		// The rule is registered in the constructor, so every instance, including derived
		// PermissionModel records, carries it. Description must be non-empty and at most 255
		// characters: a 255-character text passes, while a 256-character one fails. The length
		// check runs after NotEmpty, so a missing description is reported by the first rule.
		this.For(e => e.Description)
			.NotEmpty()
            .Must(e => e.Length <= ValidationConstant.MaxSummaryTextLength);
    }

	/// <summary>
	/// The Id of the organization where this permission belongs.
	/// </summary>
	/// <value>
	/// The Id of the organization where this permission belongs.
	/// </value>
	public Id OrganizationId { get; set; }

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
	///     The entity that is the target of this permission.
	///     <para>
	///         When the target is <c>Global</c>, the <see cref="EntityId" /> is set to <see langword="null" /> else the
	///         target is set to the entity Id. The <c>Global</c> target give this permission maximum privilege,
	///     </para>
	/// </summary>
	/// <value>
	///     The entity that is the target of this permission.
	///     <para>
	///         When the target is <c>Global</c>, the <see cref="EntityId" /> is set to <see langword="null" /> else the
	///         target is set to the entity Id. The <c>Global</c> target give this permission maximum privilege,
	///     </para>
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
    ///     The Membership containing information that will be applied when creating a new
    ///     access-control.
    ///     <para>
    ///         Identifiers listed in this forms are attached to this permission when creating new permission
    ///         information.
    ///     </para>
    /// </summary>
    /// <value>
    ///     Identifiers listed in this form are attached to this permission when creating new permission information.
    /// </value>
    public MembershipCreateForm Membership { get; set; } = new();
}
