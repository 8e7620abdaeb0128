/*
 * Lists a school's rooms and lets the user add, edit or delete them. Setting Client builds a
 * RoomsViewModel, which reaches the ViewModel dependency property through DataContextChanged. The
 * view model's UxState drives both the _state control and the rebinding of _three to its Items.
 * Each add, edit or delete ends in Refresh, which asks the view model to refresh and raises
 * OnRefreshed.
 */
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using galneTra.App.Sdk.Campus;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Shared;
using ReactiveUI;
using RoomModel = galneTra.Academics.ViewModels.Campus.Rooms.RoomModel;

namespace galneTra.UI.Desktop.Academics.Schools.Campus;

public partial class RoomsView : UserControl, IViewFor<RoomsViewModel>, IRefresh
{
    public event EventHandler<EventArgs<RoomModel>> OnRefreshed;

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(RoomsViewModel), typeof(RoomsView));

    public RoomsView()
    {
        InitializeComponent();
        
        WpfLogger.TrackPageView<RoomsView>(this);

        // Any DataContext that is not a RoomsViewModel sets ViewModel to null.
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as RoomsViewModel;
        };
        
        this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);
        
        // Fires when ViewModel or its UxState changes and points _three at the current Items. A
        // null ViewModel leaves ItemsSource null.
        this.WhenAnyValue(e => e.ViewModel.UxState)
            .Do(_ =>
            {
                _three.ItemsSource = ViewModel?.Items;
            })
            .Subscribe();
        
        _state.OnLeftClick += async () => await App.ShowForm(new AddRoom(), _ => Refresh());
    }

    private async void Edit_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<RoomsView>(this, nameof(Edit_OnClick));
        
        // Assumes the menu item sits directly in a ContextMenu opened on an element whose
        // DataContext is the room row. Other senders throw on these casts.
        var menuItem = (MenuItem) sender;
        var contextMenu = (ContextMenu) menuItem.Parent;
        var item = ((FrameworkElement) contextMenu.PlacementTarget).DataContext as RoomModel;
        if (item is null)
        {
            return;
        }

        await App.ShowForm(new AddRoom(item.Id), _ => Refresh());
    }

    private async void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<RoomsView>(this, nameof(Delete_OnClick));
        
        var menuItem = (MenuItem) sender;
        var contextMenu = (ContextMenu) menuItem.Parent;
        var item = ((FrameworkElement) contextMenu.PlacementTarget).DataContext as RoomModel;
        if (item is null)
        {
            return;
        }

        await App.Get<RoomClient>().DeleteByIdAsync(item.Id);
        Refresh();
    }

    private async void AddRoom_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm(new AddRoom(), _ => Refresh());
    }

    public async void Refresh()
    {
        ViewModel?.Refresh();
        // Listeners receive a new empty RoomModel, not the room that changed.
        OnRefreshed?.Invoke(this, new EventArgs<RoomModel>(new RoomModel()));
    }

    public RoomClient Client
    {
        // Write-only: the room list is scoped to the workspace's school. Replacing DataContext
        // flows into ViewModel through the handler in the constructor.
        set => DataContext = new RoomsViewModel(App.Settings.Workspace.SchoolId, value);
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (RoomsViewModel) value;
    }

    public RoomsViewModel ViewModel
    {
        get => (RoomsViewModel) GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
