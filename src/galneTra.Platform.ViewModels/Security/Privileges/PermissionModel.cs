using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Security.Memberships;
using galneTra.Platform.ViewModels.Security.Privileges.Forms;
using EntityAction = galneTra.Platform.Standard.Models.Processing.EntityAction;

namespace galneTra.Platform.ViewModels.Security.Privileges;

/// <summary>
///     The permission model used to transfer information of an <see cref="Permission" /> object.
///     <para>
///         A type representing information of <see cref="Permission"/> intended as
///         a value object for domain services.
///     </para>
/// </summary>
/// <seealso cref="Permission" />
/// <seealso cref="PermissionCreateForm" />
/// <seealso cref="PermissionUpdateForm" />
public record PermissionModel : PermissionCreateForm, IHaveDescription, IPermission, IHaveName
{
	/// <summary>
	///     The display text for write access.
	/// </summary>
	/// <value>
	///     The display text for write access.
	/// </value>
	public string WriteDisplay { get; set; }

	/// <summary>
	///     The display text for read access.
	/// </summary>
	/// <value>
	///     The display text for read access.
	/// </value>
	public string ReadDisplay{ get; set; }

	/// <summary>
	///     The display text for full access.
	/// </summary>
	/// <value>
	///     The display text for full access.
	/// </value>
	public string DefaultDisplay { get; set; }

	/// <summary>
	///     The actions that can be assigned to this permission.
	/// </summary>
	/// <value>
	///     The actions that can be assigned to this permission.
	/// </value>
	public EntityAction[] AllowedActions{ get; set; }

	/// <summary>
	/// The Membership of this permission.
	/// </summary>
	/// <value>
	/// The Membership of this permission.
	/// </value>
	public virtual MembershipModel? Membership { get; set; }

	/// <summary>
	/// A collection containing all permissions that are included as children.
	/// </summary>
	/// <value>
	/// A collection containing all permissions that are included as children.
	/// </value>
	public ObservableCollection<PermissionModel>? Children { get; set; }

	/// <summary>
	///     The value indicating whether this permission is set to all possible actions.
	///     <para>
	///         This field corresponds to the <see cref="EntityAction.All"/>.
	/// </para>
	/// </summary>
	/// <value>
	///     The value indicating whether this permission is set to all possible actions.
	/// </value>
	/// <seealso cref="EntityAction.All"/>
	public bool Default
	{
		// Each switch reads the single Action value, so at most one of Default, CanRead and
		// CanWrite is true at a time, and a null Action makes all three false.
		get => Action == EntityAction.All;
		set
		{
			// Returns early once Action is already All, so assigning false never clears full
			// access and raises no change notice; another switch must be set true to move away
			// from it.
			if (Action == EntityAction.All)
				return;
			// A false value leaves Action unchanged, yet the notice below is still raised.
			if (value)
				Action = EntityAction.All;
			OnPropertyChanged();
		}
	}

	/// <summary>
	///     The value indicating whether users can read the assigned entity's resource.
	///     <para>
	///         This field corresponds to the <see cref="EntityAction.Read"/>.
	/// </para>
	/// </summary>
	/// <value>
	///     The value indicating whether users can read the assigned entity's resource.
	/// </value>
	/// <seealso cref="EntityAction.Read"/>
	public override bool CanRead
	{
		// True only for exactly Read, so a permission with full or write access reports false
		// here.
		get => Action == EntityAction.Read;
		set
		{
			// Once Action is Read, assigning false is ignored; turning read access off means
			// setting another switch true.
			if (Action == EntityAction.Read)
				return;
			// Setting this true replaces any previous action, so Default and CanWrite then read
			// false.
			if (value)
				Action = EntityAction.Read;
			OnPropertyChanged();
		}
	}

	/// <summary>
	///     The value indicating whether users can read or modify the assigned entity's resource.
	///     <para>
	///         This field corresponds to the <see cref="EntityAction.ModifyContent"/>.
	/// </para>
	/// </summary>
	/// <value>
	///     The value indicating whether users can read or modify the assigned entity's resource.
	/// </value>
	/// <seealso cref="EntityAction.ModifyContent"/>
	public override bool CanWrite
	{
		// True only for exactly ModifyContent, even though that action also covers reading.
		get => Action == EntityAction.ModifyContent;
		set
		{
			// Once Action is ModifyContent, assigning false is ignored and no notice is raised.
			if (Action == EntityAction.ModifyContent)
				return;
			// Setting this true replaces full or read access, since only one action is stored.
			if (value)
				Action = EntityAction.ModifyContent;
			OnPropertyChanged();
		}
	}
}
