/*
 * Shows a school's rooms in a tree, backed by a RoomsViewModel that comes from DataContext or from
 * the Client setter. Add, edit and delete go through App. Each one ends in Refresh, which reloads
 * the view model and raises OnRefreshed. The tree's items are reassigned whenever UxState changes.
 */
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Campus;
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campus.Rooms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.ViewModels.Enums;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.Campus;

/// <summary>
/// Interaction logic for RoomsView.xaml
/// </summary>
public partial class RoomsView : UserControl, IViewFor<RoomsViewModel>, IRefresh
{
    public RoomsView()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        // ViewModel follows DataContext, so replacing DataContext, as the Client setter does,
        // swaps the view model that the bindings below observe.
        DataContextChanged += (_, _) => ViewModel = DataContext as RoomsViewModel;

        this.OneWayBind(ViewModel,
            e => e.UxState,
            v => v._state.UxState);

        // Items are reassigned on every UxState change rather than bound. This way a reload that
        // replaces the collection still reaches the tree.
        this.WhenAnyValue(e => e.ViewModel.UxState)
            .Do(_ =>
            {
                _three.ItemsSource = ViewModel?.Items;
            })
            .Subscribe();

        // _state's action button opens the same form as the Add room button. It passes a new Id,
        // while Edit passes the existing room's Id.
        _state.OnActionClick += async () => await App.ShowForm(new AddRoom(new Id()), _ =>
        {
            Refresh();
        }, true,false);
    }

    public event EventHandler<EventArgs<Room>> OnRefreshed;

    private async void Edit_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        // The sender's parent is the shared context menu, and its PlacementTarget is the
        // right-clicked TreeViewItem, whose DataContext is the row. Rows that are not a RoomModel
        // are ignored.
        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not RoomModel mod)
        {
            return;
        }

        await App.ShowForm(new AddRoom(mod.Id), _ =>
        {
            Refresh();
        }, true,false);
    }

    private async void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not RoomModel mod)
        {
            return;
        }

        // Refresh runs only after the delete call completes, so an exception here skips the
        // reload.
        await App.Get<RoomClient>().DeleteByIdAsync(mod.Id);

        Refresh();
    }

    private async void AddRoom_OnClick(object sender, RoutedEventArgs a) => await App.ShowForm(new AddRoom(new Id()), _ =>
    {
        Refresh();
    }, true,false);

    public async void Refresh()
    {
        ViewModel?.Refresh();

        OnRefreshed?.Invoke(this, new EventArgs<Room>(new Room()));
    }

    public RoomClient Client
    {
        // Builds a new view model for the signed-in account's school. Replacing DataContext also
        // replaces ViewModel through the constructor's handler.
        set => DataContext = new RoomsViewModel(App.Settings.Account.SchoolId, value);
    }

    #region Members

    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(RoomsViewModel), typeof(RoomsView), new PropertyMetadata(null));

    object IViewFor.ViewModel
    {
        get => ViewModel;

        set => ViewModel = (RoomsViewModel)value;
    }

    public RoomsViewModel ViewModel
    {
        get => (RoomsViewModel)GetValue(ViewModelProperty);

        set => SetValue(ViewModelProperty, value);
    }

    #endregion
}
