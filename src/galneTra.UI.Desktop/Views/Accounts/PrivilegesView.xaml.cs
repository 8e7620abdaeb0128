/*
 * Shows a tree of areas and their records, and lets the user switch read and write access for a
 * whole area or for one record. Each change goes to PrivilegeClient, and the answer is passed to
 * PrivilegesViewModel.Update. The view model is not built with the control: it is created on
 * visibility changes, seeded from _staff, so Staff can be set before the control appears. When the
 * edited staff is the signed-in account, the app's account is reloaded so its own access follows.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.ViewModels.Enums;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Accounts;

/// <summary>
/// PrivilegesView.xaml.cs
/// </summary>
public partial class PrivilegesView: IViewFor<PrivilegesViewModel>
{
    /// <summary>
    /// is ready
    /// </summary>
    private bool _isReady;

    /// <summary>
    /// staff
    /// </summary>
    private StaffModel? _staff;

    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(PrivilegesViewModel), typeof(PrivilegesView), new PropertyMetadata(default));

    public PrivilegesView()
    {
        InitializeComponent();

        this.TrackPageView();

        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as PrivilegesViewModel;
        };

        // Until the control has been visible once, each visibility change replaces the DataContext
        // with a fresh view model; from the first visible change on, later changes return early
        // and the view model built then is kept.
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

            DataContext = new PrivilegesViewModel { Staff = _staff };
        };
    }

    #region Properties
    /// <summary>
    /// Reads prefer the view model's staff; writes are kept in _staff for a view model created
    /// later and are also passed to the current one if it exists.
    /// </summary>
    public StaffModel? Staff { get => ViewModel?.Staff ?? _staff; set { _staff = value; if (ViewModel != null) { ViewModel.Staff = value; } } }
    #endregion

    #region Events
    private async void Activate_Account_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        // Needs Staff to be set, since _staff!.Id throws otherwise; a cancelled form leaves the
        // screen unchanged.
        await App.ShowForm(new AddAccount(_staff!.Id, null, true), (args) =>
        {
            if (args.IsCancelled) return;

            Refresh();
        }, true);
    }

    private async void Add_Space_Privilege_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        FrameworkElement button = (FrameworkElement)sender;

        if (button.DataContext is not SpaceModel item) return;

        bool canRead = item.CanRead;

        bool canWrite = item.CanWrite;

        try
        {
            // The area's name must match an EntityKind member name; otherwise Enum.Parse throws,
            // and the error is handled like a failed call.
            ViewModel?.Update(await App.Get<PrivilegeClient>().Update(item.StaffId, Enum.Parse<EntityKind>(item.Space.ToString()), item.CanRead, item.CanWrite));

            if (item.StaffId == App.Settings.Account.StaffId)
            {
                await App.UpdateAccount();
            }
        }
        catch (Exception e)
        {
            // Writes back the CanRead and CanWrite values read when the handler started.
            item.CanRead = canRead;

            item.CanWrite = canWrite;

            e.Log();

            await App.ShowError(e, true);
        }
    }

    private async void Add_Privilege_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        ListBoxItem button = (ListBoxItem)sender;

        if (button.DataContext is not PrivilegeModel item) return;

        bool canRead = item.CanRead;

        bool canWrite = item.CanWrite;

        try
        {
            // Both flags are sent, so selecting or unselecting one item posts the record's whole
            // read and write state as bound at that moment.
            ViewModel?.Update(await App.Get<PrivilegeClient>().Update(item.StaffId, item.Entity, item.CanRead, item.CanWrite));

            if (item.StaffId == App.Settings.Account.StaffId)
            {
                await App.UpdateAccount();
            }
        }
        catch (Exception e)
        {
            item.CanRead = canRead;

            item.CanWrite = canWrite;

            e.Log();

            await App.ShowError(e, true);
        }
    }

    private void _SpaceTree_OnLoaded(object sender, RoutedEventArgs a)
    {
        // Opens the first area once the tree has loaded; SpacesTree_OnDataContextChanged does the
        // same when a new view model arrives.
        TreeViewItem? first = FindVisual.FindVisualChildren<TreeViewItem>(sender as TreeView).FirstOrDefault();

        if (first != null)
        {
            first.IsExpanded = true;
        }
    }

    private void _SpaceTree_OnExpanded(object sender, RoutedEventArgs a)
    {
        // Collapses every item whose data is not the tree's selected item, except the item just
        // expanded and its parents. Setting IsExpanded to false raises Collapsed, not Expanded,
        // so this handler does not call itself again.
        TreeViewItem? expanded = a.OriginalSource as TreeViewItem;

        foreach (TreeViewItem entry in FindVisual.FindVisualChildren<TreeViewItem>((TreeView)sender).Where(entry => !ReferenceEquals(entry.DataContext, ((TreeView)sender).SelectedItem) && (expanded == null || (!ReferenceEquals(entry, expanded) && !entry.IsAncestorOf(expanded)))))
        {
            entry.IsExpanded = false;
        }
    }

    private void SpacesTree_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        TreeViewItem? first = FindVisual.FindVisualChildren<TreeViewItem>(sender as TreeView).FirstOrDefault();

        if (first != null)
        {
            first.IsExpanded = true;
        }
    }
    #endregion
    
    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    #region Bindings
    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (PrivilegesViewModel?)value;
    }

    public PrivilegesViewModel? ViewModel
    {
        get => (PrivilegesViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
    #endregion
}
