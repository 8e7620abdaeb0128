/*
 * Describes one user space: the school, staff and student ids it is tied to, its UxSpace kind, its
 * display name and description, and the privileges granted in it.
 */
using System.Collections.ObjectModel;

using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Security.Privileges;

namespace galneTra.Platform.ViewModels.Security.Accounts;

public record SpaceModel : Model, IHaveName, IHaveDescription
{
    public Id SchoolId { get; set; }
    public Id StaffId { get; set; }
    public Id StudentId { get; set; }
    public string? Name { get; set; }
    public UxSpace Space { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// Observable, so bound views are told when privileges are added or removed, but it may be null
    /// and callers must check it before iterating.
    /// </summary>
    public ObservableCollection<PrivilegeModel>? Privileges { get; set; }
}
