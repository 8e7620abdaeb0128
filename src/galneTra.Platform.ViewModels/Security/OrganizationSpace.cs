/*
 * Describes an organization for the view layer: identifiers, name, description, culture, settings,
 * modules, permissions and child organizations. Because Children holds further OrganizationSpace
 * records, an organization and its descendants form a tree.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Security;

public record OrganizationSpace : Model, IHaveName, IHaveDescription
{
	public Id? StaffId { get; set; }

	public Id? AccountBookId { get; set; }

	public Id? ParentId { get; set; }

	/// <summary>
	/// LogoId, Description and Name go through the base Model's Get and Set, not auto-property
	/// backing fields.
	/// </summary>
	public Id? LogoId { get => Get<Id?>(); set => Set(value); }

	public string? Description { get => Get<string>(); set => Set(value); }

	public string? Name { get => Get<string>(); set => Set(value); }

	public Shared.CulturePreferences.CulturePreferenceModel? Culture { get; set; }

	public OrganizationSetting Settings { get; set; } = new OrganizationSetting();

	public ObservableCollection<Accounts.ModuleSpace> Modules { get; set; } = [];

	/// <summary>
	/// Permissions starts as null, while Modules and Children start as empty collections.
	/// </summary>
	public ObservableCollection<Privileges.PermissionModel>? Permissions { get; set; }

	public ObservableCollection<OrganizationSpace> Children { get; set; } = [];
}
