/*
 * Runs the staff access-control screen. Once the view first becomes visible, it builds its own
 * PermissionsViewModel from the staff it was given, and it copies that staff into whatever view
 * model is current. Setting DataContext fires the handler that copies the model into the ViewModel
 * dependency property. When the model finishes loading, that handler opens the first item of the
 * main list. Account activation opens a form and reloads the model unless the form was cancelled,
 * and Refresh passes the call to the model.
 */
using System;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.UI.Desktop.Platform.Accounts;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using ReactiveUI;

namespace galneTra.UI.Desktop.Platform.Staffs;

/// <summary>
/// Interaction logic for PermissionsView.xaml
/// </summary>
public partial class PermissionsView : IViewFor<PermissionsViewModel>, IActivatableView, IRefresh
{
    /// <summary>
    /// Becomes true at the first visibility change that finds the view visible; after that,
    /// visibility changes no longer replace the view model.
    /// </summary>
    private bool _isReady;
    /// <summary>
    /// Holds the staff locally so it can seed a view model that is created later, while ViewModel
    /// is still null.
    /// </summary>
    private StaffModel _staff;

    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(PermissionsViewModel), typeof(PermissionsView), new PropertyMetadata(default(PermissionsViewModel)));

  

    public PermissionsView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);

        // The cast gives null when the DataContext is not a PermissionsViewModel, so no load
        // handler is attached in that case.
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as PermissionsViewModel;
            if (ViewModel != null)
            {
                ViewModel.OnLoaded += (_, _) =>
                {
                    _main_three.OpenFirstItem();
                };
            }
        };

        // Until the view is first visible, each visibility change builds a new view model with the
        // current staff. The model built at that first visible change stays in place. Assigning
        // DataContext runs the handler above.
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

            DataContext = new PermissionsViewModel
            {
                Staff = _staff
            };
        };
    }

    public StaffModel Staff
    {
        // Prefers the model's staff and falls back to the locally held one before any model
        // exists.
        get => ViewModel?.Staff ?? _staff;
        set
        {
            _staff = value;
            if (ViewModel != null)
            {
                ViewModel.Staff = value;
            }
        }
    }

    private async void Activate_Account_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // Opens the account form for the held staff's id; only a form that is not cancelled
        // reloads the permissions.
        await App.ShowForm(new AddAccount(_staff.Id), args =>
        {
            if (args.IsCancelled)
            {
                return;
            }

            Refresh();
        });
    }

    private async void Add_Space_Privilege_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        var checkBox = (FrameworkElement)sender;

        if (checkBox.DataContext is not ModuleSpace item)
        {
            return;
        }

        var enabled = item.CanRead;
    }

    private async void On_Privilege_Read_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        UpdatePrivilege(sender, item =>
        {
            item.CanRead = true;
            item.CanWrite = false;
        });
    }

    private async void On_Privilege_Write_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        UpdatePrivilege(sender, item =>
        {
            item.CanRead = false;
            item.CanWrite = true;
        });
    }

    private async void On_Privilege_None_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        UpdatePrivilege(sender, item =>
        {
            item.CanRead = false;
            item.CanWrite = false;
        });
    }

    
    private async void UpdatePrivilege(object sender, Action<PermissionModel> onItem)
    {
        // The sender must be a ListBoxItem or this cast throws; an item whose DataContext is not a
        // PermissionModel is ignored.
        var listItem = (ListBoxItem)sender;
        if (listItem.DataContext is not PermissionModel item)
        {
            return;
        }

        var isRead = item.CanRead;
        var isWrite = item.CanWrite;
    }

    private void SpacesTree_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Expands only the first TreeViewItem found among the tree's visual children, and only if
        // one has already been generated.
        var first = (sender as TreeView)?.FindVisualChildren<TreeViewItem>().FirstOrDefault();
        if (first != null)
        {
            first.IsExpanded = true;
        }
    }

    /// <summary>
    /// Explicit IViewFor member so ReactiveUI can set the model without a type; a value of any
    /// other type makes the cast throw.
    /// </summary>
    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (PermissionsViewModel)value;
    }

    /// <summary>
    /// Stored in a dependency property, so the view model can also be set by binding.
    /// </summary>
    public PermissionsViewModel ViewModel
    {
        get => (PermissionsViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    public void Refresh()
    {
        ViewModel?.Refresh();
    }
}
