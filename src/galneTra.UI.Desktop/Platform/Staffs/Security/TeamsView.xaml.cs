/*
 * Shows a staff member's permissions per module and lets the user set each one to read, write or
 * none, or open a form to activate the staff member's account. The view model is created only on a
 * visibility change and gets the staff held in the Staff property. When the DataContext changes,
 * the handler binds ViewModel and opens the first item once loading completes. A permission click
 * changes the item locally, saves it through PermissionClient and restores the old flags on error.
 * Each module loads its own permissions as it appears.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.Platform.ViewModels.Security.Privileges.Forms;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.App.Sdk.Security;
using galneTra.Academics.WPF.Shared.Logging;
using ReactiveUI;
using galneTra.UI.Desktop.Platform.Accounts;
using galneTra.UI.Desktop.Shared;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using MaterialDesignThemes.Wpf;

namespace galneTra.UI.Desktop.Platform.Staffs.Security;

public partial class TeamsView : IViewFor<TeamsViewModel>, IRefresh
{
    /// <summary>
    /// Set the first time the view becomes visible; after that, visibility changes no longer
    /// replace the view model.
    /// </summary>
    private bool _isReady;
    private StaffModel _staff;

    public TeamsView()
    {
        InitializeComponent();
        this.TrackPageView();
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as TeamsViewModel;

            if (ViewModel != null)
            {
                // Subscribed on every DataContext change; opens the first item of _main_three once
                // the view model reports its load has finished.
                ViewModel.OnLoaded += (_, _) => _main_three.OpenFirstItem();
            }
        };
        IsVisibleChanged += (_, _) =>
        {
            if (_isReady)
            {
                return;
            }

            if (IsVisible)
            {
                _isReady = true;
            }

            // Until the view has been visible once, every visibility change builds a new view
            // model from the staff stored so far. Setting DataContext here fires the
            // DataContextChanged handler above.
            DataContext = new TeamsViewModel {Staff = _staff};
        };
    }

    public StaffModel Staff
    {
        // Before any view model exists, reads fall back to the stored field.
        get => ViewModel?.Staff ?? _staff;
        set
        {
            // Kept in the field as well, so a view model created later still receives it.
            _staff = value;
            if (ViewModel != null)
            {
                ViewModel.Staff = value;
            }
        }
    }

    private async void ActivateAccount_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        // Opens AddAccount for this staff member; only a result that was not cancelled reloads the
        // view.
        await App.ShowForm(new AddAccount(_staff.Id, null), args =>
        {
            if (args.IsCancelled)
            {
                return;
            }

            Refresh();
        });
    }

    private async void PermissionRead_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        UpdatePermission(sender, item =>
            {
                // Each of the three buttons sets both flags, so an item is read-only, write-only
                // or neither, never both.
                item.CanRead = true;
                item.CanWrite = false;
            }
        );
    }

    private async void PermissionWrite_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        UpdatePermission(sender, item =>
            {
                item.CanRead = false;
                item.CanWrite = true;
            }
        );
    }

    private async void PermissionNone_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        UpdatePermission(sender, item =>
            {
                item.CanRead = false;
                item.CanWrite = false;
            }
        );
    }

    /// <summary>
    /// Shared by the three permission buttons. The sender must be a ListBoxItem, or the cast
    /// throws; an item whose DataContext is not a PermissionModel is ignored.
    /// </summary>
    private async void UpdatePermission(object sender, Action<PermissionModel> a)
    {
        var listBoxItem = (ListBoxItem)sender;
        var content = listBoxItem.DataContext;
        if (content is not PermissionModel item)
        {
            return;
        }

        // The old flags are captured before the change is applied, so the catch block can restore
        // them if saving fails.
        var canRead = item.CanRead;
        var canWrite = item.CanWrite;
        a(item);
        try
        {
            if (ViewModel != null)
            {
                // Saves the entity/action pair for this staff member and passes the returned model
                // to the view model; nothing is sent while no view model exists.
                var model = await App.Get<PermissionClient>().Update(_staff?.Id, item.Entity, item.Action);
                ViewModel.Update(model);
            }
        
            // When the edited staff member is the workspace's own staff, the current account is
            // reloaded so its own rights reflect the change.
            if (_staff?.Id == App.Settings.Workspace.StaffId)
            {
                await App.UpdateAccount();
            }
        }
        catch (Exception e)
        {
            item.CanRead = canRead;
            item.CanWrite = canWrite;
            e.Log();
            await App.ShowError(e);
        }
    }

    private void Modules_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
       // Expands the first TreeViewItem found among the tree's visual children; if none is found
       // yet, nothing happens.
       var tree = sender as TreeView;
       var root = tree?.FindVisualChildren<TreeViewItem>().FirstOrDefault();
       if (root != null)
       {
           root.IsExpanded = true;
       }
    }

    private async void OnModule_OnLoaded(object sender, RoutedEventArgs a)
    {
        try
        {
            var content = (sender as FrameworkElement)?.DataContext;
            if (content is not ModuleSpace module)
            {
                return;
            }

            // ConfigureAwait(false) lets the loop continue off the UI thread, so each add to the
            // module's collection goes back through the Dispatcher.
            await foreach (var permission in App.Get<PermissionClient>().All(module.Entity, e => e.StaffId = _staff?.Id).ConfigureAwait(false))
            {
                await Dispatcher.InvokeAsync(() =>
                {
                    module.Permissions.Add(permission);
                });
            }
        }
        catch (Exception e)
        {
            // Errors are only logged; permissions added before the failure stay in the list.
            e.Log();
        }
    }

    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (TeamsViewModel)value;
    }

    /// <summary>
    /// Dependency property backing ViewModel, so it can take part in WPF binding.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(TeamsViewModel), typeof(TeamsView), new PropertyMetadata(default(TeamsViewModel)));

    public TeamsViewModel ViewModel
    {
        get => (TeamsViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
