/*
 * Code-behind for a WPF view that lists absence tickets for one owner between two dates, and lets
 * the user excuse, unexcuse or delete a ticket. Changes to the owner, the student flag or either
 * date pass through one throttled reactive pipeline that calls Refresh. Refresh asks
 * AssiduityClient for either student or staff tickets, depending on IsStudent. The context-menu
 * handlers find the clicked ticket through the DataContext of the Border the menu opened on, and
 * reload the list after each change.
 */
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Evaluations.Assiduity;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions.Middlewares;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Accounts;

[ObservableObject]
public partial class AccountAssiduity : IViewFor, IRefresh {
    [ObservableProperty]
    private Id _ownerId;

    /// <summary>
    /// The default range starts one month before today and ends at the end of today.
    /// </summary>
    [ObservableProperty]
    private DateTime _startOn = DateTime.Today.AddMonths(-1);


    [ObservableProperty]
    private DateTime _endsOn = DateTime.Today.EndOfDay();


    [ObservableProperty]
    private bool _isStudent = false;

    public AccountAssiduity() {
        InitializeComponent();

        this.TrackPageView();

        // Empty owner ids are skipped, repeated identical tuples are dropped, and the 500 ms
        // throttle waits for changes to settle, so editing both dates quickly causes only one
        // reload.
        this.WhenAnyValue(e => e.OwnerId, e => e.IsStudent, e => e.StartOn, e => e.EndsOn)
            .Where(e => !e.Item1.IsEmpty)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .Subscribe(_ => Refresh());
    }


    async void Excuse_OnClick(object sender, RoutedEventArgs a) {
        this.TrackClick();
        var   menu  = (ContextMenu) ((MenuItem) sender).Parent;
        var   item  = ((Border) menu.PlacementTarget).DataContext;
        var   model = item as AssiduityModel;

        if (model == null) return;

        // Sending the negation of IsExcused lets this one handler both excuse and unexcuse a
        // ticket.
        await App.Get<AssiduityClient>().Excuse(model.Id, !model.IsExcused)
            .NoThrow();


        Refresh();
    }

    void Context_OnOpened(object sender, RoutedEventArgs a) {
        var   menu  = (ContextMenu) sender;
        var   item  = ((Border) menu.PlacementTarget).DataContext;
        var   model = item as AssiduityModel;

        if (model == null || sender == null) return;

        // Menu item 0 is shown only for unexcused tickets and item 1 only for excused ones, so
        // reordering the menu items would show the wrong action.
        if (!model.IsExcused) {
            ((MenuItem) menu.Items.GetItemAt(0)).Visibility = Visibility.Visible;
            ((MenuItem) menu.Items.GetItemAt(1)).Visibility = Visibility.Collapsed;
        }
        else {
            ((MenuItem) menu.Items.GetItemAt(0)).Visibility = Visibility.Collapsed;
            ((MenuItem) menu.Items.GetItemAt(1)).Visibility = Visibility.Visible;
        }
    }

    void Delete_OnClick(object sender, RoutedEventArgs a) {
        this.TrackClick();
        var   menu  = (ContextMenu) ((MenuItem) sender).Parent;
        var   item  = ((Border) menu.PlacementTarget).DataContext;
        var   model = item as AssiduityModel;

        if (model == null) return;

        App.Ask(Lang.Are_you_sure_you_want_to_delete_this_ticket_, yes: Lang.Continue.ToUpper(),
            positive: async () => {
                await App.Get<AssiduityClient>().DeleteByIdAsync(model.Id).ShowConfirmation(Lang.Deleted_successfully);
                Refresh();
            });
    }

    public void Refresh() {
        // The lambda reads the backing fields when it runs, so it uses the current owner and
        // dates.
        App.Run(_absence_ticket_list, () => IsStudent
                ? App.Get<AssiduityClient>().ByStudent(_ownerId, e => {
                    e.StartOn = _startOn;
                    e.EndsOn = _endsOn;
                })
                : App.Get<AssiduityClient>().ByStaff(_ownerId, e => {
                    e.StartOn = _startOn;
                    e.EndsOn = _endsOn;
                }),
            onDone: () => {
                _state.UxState                    = UxState.Done;
                _absence_ticket_list.ItemsSource = null;
            },
            onNext: () => {
                // An empty result shows the Empty state instead of Ready.
                _state.UxState = _absence_ticket_list.HasItems ? UxState.Ready : UxState.Empty;
            });
    }

    /// <summary>
    /// The view serves as its own ViewModel, and assigning a ViewModel throws.
    /// </summary>
    object IViewFor.ViewModel {
        get                => this;
        set => throw new NotSupportedException();
    }
}
