/*
 * Binds a PrivilegesViewModel for one staff member and lets the user activate that member's
 * account and set read or write rights per area. A staff member assigned before the view model
 * exists is held in _staff and handed to the view model that is built when the view first becomes
 * visible. Each rights handler sends the change to PrivilegeClient and passes the result to the
 * view model. It reloads the app's account when the edited staff member is the signed-in user, and
 * puts the old flags back if the call throws.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.UI.Desktop.Extensions;
using FormClosedEventArgs = galneTra.UI.Desktop.ViewModels.Enums.FormClosedEventArgs;

namespace galneTra.UI.Desktop.Views.Staffs;

using System;
using System.Reactive.Linq;
using ReactiveUI;
using Platform.ViewModels.Security.Accounts;
using Platform.ViewModels.Security.Privileges;
using Platform.WPF.Shared.Logging;
using Platform.WPF.Shared.Telemetry;
using App = Services.App;

public partial class PrivilegesView : IViewFor<PrivilegesViewModel>, IActivatableView, IRefresh
{
    /// <summary>
    /// Registering ViewModel as a dependency property with a null default lets it be set through
    /// bindings as well as through IViewFor.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel),
        typeof(PrivilegesViewModel), typeof(PrivilegesView), new PropertyMetadata(null));

    /// <summary>
    /// Set by the first visibility change that leaves the view visible; after that, visibility
    /// changes no longer replace the view model.
    /// </summary>
    private bool _isReady;
    
    StaffModel _staff;
    /// <summary>
    /// The getter prefers the view model's staff member and falls back to _staff. The setter writes
    /// both, so a value assigned early is kept until the view model exists.
    /// </summary>
    public StaffModel Staff
    {
        get => ViewModel?.Staff ?? _staff;
        set
        {
            _staff = value;
            if (ViewModel is not null)
                ViewModel.Staff = value;
        }
    }
    
    
    public PrivilegesView()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);
        
        // Keeps ViewModel in step with DataContext; a DataContext of any other type makes
        // ViewModel null, which turns the later ViewModel?. calls into no-ops.
        DataContextChanged += (_, _) => ViewModel = DataContext as PrivilegesViewModel;
        
        IsVisibleChanged += (_, _) =>
        {
            if (_isReady)
                return;
            
            if (IsVisible)
                _isReady = true;
            
            // Assigning DataContext fires the handler above, so the new view model also becomes
            // ViewModel.
            DataContext = new PrivilegesViewModel
            {
                Staff = _staff
            };
        };
    }

    async void Activate_Account_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        // The account form is opened for the id held in _staff. Only a form closed without
        // cancelling triggers Refresh.
        await App.ShowForm(new Accounts.AddAccount(_staff.Id), 
            args =>
            {
                if (args.IsCancelled) return;
                
                Refresh();
            }, maxSize: true);
    }

    async void Add_Space_Privilege_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        var control = (FrameworkElement)sender;

        if (control.DataContext is not SpaceModel item)
            return;

        // The read and write flags as they stand before the server call are restored if the call
        // throws.
        var before = item.CanRead;
        var beforeWrite = item.CanWrite;

        try
        {
            // The space's name is parsed as an EntityKind; a name with no matching member throws
            // ArgumentException, which is handled by the catch below.
            ViewModel?.Update(await App.Get<PrivilegeClient>().Update(item.StaffId, Enum.Parse<EntityKind>(item.Space.ToString()),
                item.CanRead, item.CanWrite));

            // When the edited staff member is the signed-in user, the app's own account is
            // reloaded after the change.
            if (item.StaffId == App.Settings.Account.StaffId)
                await App.UpdateAccount();
        }
        catch (Exception e)
        {
            item.CanRead = before;
            item.CanWrite = beforeWrite;

            Loggy.Log(e);
            
            await App.ShowError(e);
        }
    }

    async void On_Privilege_Read_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        // UpdatePrivilege is async void and is not awaited, so this handler returns at its first
        // await.
        UpdatePrivilege(sender, item =>
        {
            item.CanRead = true;
            item.CanWrite = false;
        });
    }

    async void On_Privilege_Write_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        UpdatePrivilege(sender, item =>
        {
            item.CanRead = false;
            item.CanWrite = true;
        });
    }

    async void On_Privilege_None_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        UpdatePrivilege(sender, item =>
        {
            item.CanRead = false;
            item.CanWrite = false;
        });
    }

    /// <summary>
    /// The three menu handlers share this method. Both flags are saved, the preset is applied, and
    /// both are sent. For example, read true and write false changed to Write becomes false and
    /// true, and if the call throws it reverts to true and false.
    /// </summary>
    async void UpdatePrivilege(object sender, Action<PrivilegeModel> onItem)
    {
        // Any sender that is not a ListBoxItem throws InvalidCastException here, outside the try
        // block.
        var control = (ListBoxItem)sender;

        if (control.DataContext is not PrivilegeModel item)
            return;

        var before = item.CanRead;
        var beforeWrite = item.CanWrite;

        try
        {
            // The preset is applied inside the try block, so a failing server call leads to the
            // catch that restores both saved flags.
            onItem(item);

            ViewModel?.Update(await App.Get<PrivilegeClient>().Update(item.StaffId, item.Entity, item.CanRead,
                item.CanWrite));

            if (item.StaffId == App.Settings.Account.StaffId)
                await App.UpdateAccount();
        }
        catch (Exception e)
        {
            item.CanRead = before;
            item.CanWrite = beforeWrite;

            Loggy.Log(e);

            await App.ShowError(e);
        }
    }

    private void _SpaceTree_OnLoaded(object sender, RoutedEventArgs a)
    {
        // Expands the first TreeViewItem found by the visual search once the tree has loaded.
        if ((sender as TreeView).FindVisualChildren<TreeViewItem>().FirstOrDefault() is { } item)
            item.IsExpanded = true;
    }

    /// <summary>
    /// On any expansion, every visual TreeViewItem whose data context differs from the tree's
    /// SelectedItem is collapsed, except the item just expanded and its parents.
    /// </summary>
    private void _SpaceTree_OnExpanded(object sender, RoutedEventArgs a) 
        => ((TreeView)sender).FindVisualChildren<TreeViewItem>()
            .Where(entry => entry.DataContext != ((TreeView)sender)?.SelectedItem
                            && (a.OriginalSource is not TreeViewItem expanded || (entry != expanded && !entry.IsAncestorOf(expanded)))).ToList()
            .ForEach(child => child.IsExpanded = false);

    /// <summary>
    /// Repeats the load-time expansion whenever the tree gets new data.
    /// </summary>
    private void SpacesTree_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if ((sender as TreeView).FindVisualChildren<TreeViewItem>().FirstOrDefault() is { } item)
            item.IsExpanded = true;
    }

    public void Refresh() => ViewModel?.Refresh();

    /// <summary>
    /// The non-generic IViewFor member casts on set, so assigning anything other than a
    /// PrivilegesViewModel throws InvalidCastException.
    /// </summary>
    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (PrivilegesViewModel)value;
    }

    public PrivilegesViewModel ViewModel
    {
        get => (PrivilegesViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
