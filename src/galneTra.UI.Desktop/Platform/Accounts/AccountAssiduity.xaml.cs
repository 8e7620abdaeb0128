/*
 * Lists the attendance tickets of one student or staff member for a date range and lets the user
 * toggle a ticket's excused flag or delete it from a context menu. Changes to the owner or either
 * date feed a reactive pipeline that calls Refresh, which queries AssiduityClient and drives the
 * _state UxState through loading, editing and empty. The control serves as its own view model, and
 * each edit ends with a reload.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Evaluations.Assiduity;
using galneTra.Academics.ViewModels.Evaluations.Assiduity.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using ReactiveUI;
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.Scheduling;

namespace galneTra.UI.Desktop.Platform.Accounts;

[INotifyPropertyChanged]
public partial class AccountAssiduity : UserControl, IViewFor, IActivatableView, IRefresh
{
    /// <summary>
    /// Default range runs from midnight one month before today to the end of today.
    /// </summary>
    [ObservableProperty] private DateTime _endsOn = DateTime.Today.EndOfDay();
    [ObservableProperty] private bool _isStudent;
    [ObservableProperty] private Id _ownerId;
    [ObservableProperty] private DateTime _startOn = DateTime.Today.AddMonths(-1);

    public AccountAssiduity()
    {
        InitializeComponent();

        this.TrackPageView();

        // Nothing loads until OwnerId is non-empty; identical tuples are dropped, and the throttle
        // waits for 500 ms of quiet, so setting all three properties together triggers a single
        // Refresh.
        this.WhenAnyValue(e => e.OwnerId, e => e.StartOn, e => e.EndsOn)
            .Where(e => !e.Item1.IsEmpty)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.TaskpoolScheduler)
            .Subscribe(_ => Refresh());
    }

    /// <summary>
    /// Returns the control itself; assignments are ignored.
    /// </summary>
    object? IViewFor.ViewModel
    {
        get => this;
        set { }
    }

    private async void Excuse_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();

        // Walks from the menu item to its context menu, then to the Border it opened on, to reach
        // the clicked row's data; any other data context aborts silently.
        if (((Border)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext
            is not AssiduityModel entity) return;

        // Sends the inverse of the current flag, so one handler both excuses and un-excuses.
        await App.Get<AssiduityClient>().Excuse(entity.Id, !entity.IsExcused).NoThrow();

        Refresh();
    }

    private void Context_OnOpened(object sender, RoutedEventArgs e)
    {
        if (((Border)((ContextMenu)sender).PlacementTarget).DataContext is not AssiduityModel entity || sender == null) return;

        // Item 0 shows for unexcused tickets and item 1 for excused ones, so only one of the two
        // actions is visible at a time.
        if (!entity.IsExcused)
        {
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(0)).Visibility = Visibility.Visible;
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(1)).Visibility = Visibility.Collapsed;
        }
        else
        {
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(0)).Visibility = Visibility.Collapsed;
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(1)).Visibility = Visibility.Visible;
        }
    }


    private void Delete_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();
        if (((Border)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget)
            .DataContext is not AssiduityModel entity) return;

        // Deletion and the reload both live in the callback given to App.Ask.
        App.Ask(R.Are_you_sure_you_want_to_delete_this_ticket_, null, R.Continue.ToUpper(),
            async () =>
            {
                await MessagingHandler.ShowResult(App.Get<AssiduityClient>().DeleteByIdAsync(entity.Id), R.Deleted_successfully, true);

                Refresh();
            });
    }

    public void Refresh()
    {
        // IsStudent picks whether OwnerId filters by StudentId or by StaffId; both use the same
        // date range.
        App.Run(_absence_ticket_list,
            () => IsStudent
                ? App.Get<AssiduityClient>().Query(
                      e => e.StudentId = OwnerId,
                      e => e.StartOn = StartOn,
                      e => e.EndsOn = EndsOn)
                : App.Get<AssiduityClient>().Query(
                      e => e.StaffId = OwnerId,
                      e => e.StartOn = StartOn,
                      e => e.EndsOn = EndsOn),
                  null,
            items =>
            {
                // Clears the previous results before the new query fills the list.
                _state.UxState = UxState.Loading;
                items.Clear();
            }, _ =>
            {
                _state.UxState = UxState.Editing;
                return true;
            }, _ =>
            {
                // Ends in Empty when the query returned no rows.
                _state.UxState = _absence_ticket_list.HasItems
                    ? UxState.Editing
                    : UxState.Empty;
            });
    }
}
