/*
 * Describes one node of a workspace tree: an organization space plus a school, account and module,
 * its own items and its child workspaces. Load copies an organization's fields onto this instance
 * and returns it, so it can be chained after construction. Items and Children are set only at
 * initialization. The Visibility properties are computed on every read from ParentId, the
 * collection counts and IsLeaf.
 */
using System.Collections.ObjectModel;
using System.Windows;
using MaterialDesignThemes.Wpf;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.ViewModels.Security.Accounts;

namespace galneTra.Academics.WPF.Shared.Server;
public record WorkspaceView : OrganizationSpace
{
    public Id SchoolId
    {
        get => Get<Id>();
        set => Set(value);
    }
    public AccountModel? Account
    {
        get => Get<AccountModel?>();
        set => Set(value);
    }
    public ModuleSpace? Module
    {
        get => Get<ModuleSpace?>();
        set => Set(value);
    }
    public ObservableCollection<WorkspaceItem> Items {
        get;
        init
        {
            field = value;
        }
    } = new();
    public ObservableCollection<WorkspaceView> Children
    {
        get;
        init
        {
            field = value;
        }
    } = [];
    public bool IsLeaf
    {
        get => Get<bool>(defaultValue: false);
        set => Set(value);
    }
    /// <summary>
    /// A null organization gives a default Id and null text fields, and fresh Settings, Modules and
    /// Permissions instances, so those three are never left null.
    /// </summary>
    public WorkspaceView Load(OrganizationSpace? organization)
    {
        Id = organization?.Id ?? default;
        Name = organization?.Name;
        Description = organization?.Description;
        StaffId = organization?.StaffId;
        AccountBookId = organization?.AccountBookId;
        ParentId = organization?.ParentId;
        LogoId = organization?.LogoId;
        Culture = organization?.Culture;
        Settings = organization?.Settings ?? new();
        Modules = organization?.Modules ?? new();
        Permissions = organization?.Permissions ?? new();
        return this;
    }

    public Visibility ParentVisibility => ParentId is not null ? Visibility.Visible : Visibility.Collapsed;

    public Visibility ItemsVisibility => Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
    public Visibility ChildrenVisibility => Children.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
    /// <summary>
    /// IsLeaf defaults to false, so the tail shows unless the node is marked as a leaf.
    /// </summary>
    public Visibility TrunkTailVisibility => IsLeaf ? Visibility.Collapsed : Visibility.Visible;
}
/// <summary>
/// A module entry that also carries the Material Design icon kind to show for it.
/// </summary>
public sealed record WorkspaceItem(PackIconKind Icon) : ModuleSpace;
