/*
 * Code-behind for a view that lists tracks, each with its groups, and lets the user add, edit and
 * delete tracks and groups, open a group, and send an SMS to a group's students. The track list
 * comes from the view model's Items, which are bound to the list control. Each track's groups are
 * loaded on demand by LoadGroups, which streams them from the group client and appends them on the
 * dispatcher. Read and write permissions are looked up once, in the first Refresh, and copied onto
 * every track and group loaded afterwards. Refresh runs each time the view becomes visible.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialForms;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.App.Sdk.Branches;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Branches.Tracks.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.UI.Desktop.Academics.Tracks.Groups;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Constructs.Async;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Portal.ViewModels.Definitions;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using ReactiveUI;
using galneTra.Platform.Standard.Models.Definition.Shared;
using static galneTra.Platform.Standard.Lang;
using galneTra.App.Sdk.Portal;
using galneTra.Academics.Models.Deliveries;
using galneTra.Platform.Standard.Models.Identifier;
using Humanizer;

namespace galneTra.UI.Desktop.Academics.Tracks;

/// <summary>
///     Interaction logic for TracksView.xaml
/// </summary>
public partial class TracksView : IViewFor<TracksViewModel>, IRefresh
{
    /// <summary>
    /// Upper bound applied by the SMS text validator: a 160-character message passes and a
    /// 161-character one is rejected.
    /// </summary>
    private const int MaximumSmsTextLength = 160;

    /// <summary>
    /// Held for the whole group query-and-append loop in LoadGroups, so group streams for different
    /// calls run one after another instead of interleaving.
    /// </summary>
    private readonly AsyncLock _asyncLock = new();
    /// <summary>
    /// Stays null until the first Refresh, and the ??= there means the permission is checked only
    /// once per view instance; LoadTrack and LoadGroups treat null as false.
    /// </summary>
    private bool?     _canRead;
    private bool?     _canWrite;

    #region Properties

    /// <summary>
    /// Raised when a group is double-clicked or its "more" menu item is used; the constructor
    /// subscribes TracksViewOnSelectedGroup, which navigates to that group.
    /// </summary>
    public event EventHandler<EventArgs<GroupModel>>? SelectedGroup;

    /// <summary>
    /// Backing store for ViewModel with no change callback; the controls get their values from the
    /// OneWayBind calls in the constructor.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(TracksViewModel), typeof(TracksView), new PropertyMetadata(propertyChangedCallback: null));

    /// <summary>
    /// Explicit IViewFor implementation; the setter casts, so assigning a non-null object that is
    /// not a TracksViewModel throws InvalidCastException.
    /// </summary>
    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (TracksViewModel?) value;
    }

    public TracksViewModel? ViewModel
    {
        get => (TracksViewModel?) GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    #endregion

    #region Methods

    public TracksView(TracksViewModel tracksViewModel)
    {
        InitializeComponent();

        // Subscribed before DataContext is assigned so that the next line also fills ViewModel; a
        // later DataContext that is not a TracksViewModel sets ViewModel to null.
        this.DataContextChanged += (_, _) => ViewModel = this.DataContext as TracksViewModel;

        this.DataContext = tracksViewModel;

        this.OneWayBind(ViewModel, e => e.Items, v => v._tracks.ItemsSource);

        this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);

        this.OneWayBind(ViewModel, e => e.Title, v => v._page_header.Title);

        SelectedGroup += TracksViewOnSelectedGroup;

        // Empty-state action: opens the add-track form and then refreshes the view model on the
        // dispatcher, whether or not the form was cancelled.
        _state.OnLeftClick += async () =>
        {
            var value = R.Add_your_first_track;
            await App.ShowForm
            (
                new AddTrack(default, value), _ => this.Dispatcher.InvokeAsync(() => ViewModel?.Refresh())
            );
        };

        // when user select this view, load all its tracks
        this.IsVisibleChanged += (_, arg) =>
        {
            // Only the change to visible triggers a reload; hiding the view does nothing.
            if (arg.NewValue is true)
                this.Refresh();
        };
    }

    /// <summary>
    /// A cancelled form changes nothing. If the form returns an Id, only that track is fetched and
    /// replaced in place; any other result reloads the whole list.
    /// </summary>
    private async void AddTrack_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm
        (
            new AddTrack(default, null), async args =>
            {
                if (args?.IsCancelled ?? false)
                    return;

                if (args?.Parameter is Id trackId)
                    await LoadTrack(trackId);
                else
                    ViewModel?.Refresh();
            }
        );
    }

    private async void TrackEdit_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        // A context menu item's parent is the ContextMenu, and its PlacementTarget is the row
        // element whose DataContext is the track. The direct cast throws if the sender is not a
        // MenuItem.
        var data    = ((((MenuItem) sender).Parent as ContextMenu)?.PlacementTarget as FrameworkElement)?.DataContext;

        if (data is not TrackGroupsModel track)
            return;

        await App.ShowForm
        (
            new AddTrack(track.Id, null), async args =>
            {
                if (args.IsCancelled)
                    return;

                // Re-fetches just the edited track so it keeps its place in the list and gets its
                // groups again.
                await LoadTrack(trackId: track.Id);
            }
        );
    }

    private void TrackDelete_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        var data    = ((((MenuItem) sender).Parent as ContextMenu)?.PlacementTarget as FrameworkElement)?.DataContext;

        if (data is not TrackGroupsModel track)
            return;

        // Deletion runs only if the user confirms. The row is removed locally only after the
        // server delete completes, and any exception is shown to the user instead of being
        // rethrown.
        App.Ask($"{R.TracksView_Are_you_sure_to_delete__0__definitively__.FormatWith(track.Name)}", yesLabel: $"{Delete.ToUpper()}",
            onYes: async () =>
            {
                try
                {
                    await App.Get<TrackClient>().DeleteByIdAsync(track.Id);
                    ViewModel?.Items.Remove(ViewModel.Items.FirstOrDefault(e => e.Id == track.Id));
                }
                catch (Exception ex)
                {
                    await App.ShowError(ex, true);
                }
            });
    }

    /// <summary>
    /// Re-runs Refresh, which loads groups only for tracks that have none yet.
    /// </summary>
    private async void Tracks_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        Refresh();
    }

    #endregion

    #region Selected track

    private async void TracksViewOnSelectedGroup(object? sender, EventArgs<GroupModel> eventArgs)
    {
        // Navigation to the group's detail view is dispatched onto the view's dispatcher.
        await Dispatcher.InvokeAsync(() => App.Navigate(new Groups.GroupView(eventArgs.Result.Id)));
    }

    private async void Track_OnMouseDoubleClick(object sender, MouseButtonEventArgs a)
    {
        if ((sender as FrameworkElement)?.DataContext is not TrackGroupsModel track)
            return;

        // force: true re-queries the groups even when some are already shown. Track_OnLoaded below
        // passes false and loads only when the list is empty.
        await LoadGroups(track, force: true);
    }

    private async void Track_OnLoaded(object sender, RoutedEventArgs a)
    {
        if ((sender as FrameworkElement)?.DataContext is not TrackGroupsModel track)
            return;

        await LoadGroups(track, force: false);
    }

    private async Task LoadTrack(Id trackId)
    {
        // A null result leaves the list as it is.
        var track = await App.Get<TrackClient>().ByIdAsync(trackId).NoThrow();
        if(track == null)
            return;
        
        // InvokeAsync with an async lambda yields an operation whose result is the inner Task. The
        // first await gets that Task, and the second waits for it, including its LoadGroups call.
        await await Dispatcher.InvokeAsync
        (
            async () =>
            {
                if (ViewModel == null)
                    return;

                var existing = ViewModel.Items.FirstOrDefault(e => e.Id == trackId);
                // A track not yet in the list is placed at the top. One that was at index 2 is
                // removed and reinserted at index 2.
                var index    = existing == null ? 0 : ViewModel.Items.IndexOf(existing);
                ViewModel.Items.Remove(existing);
                    
                // Groups starts empty, so the LoadGroups call below with force: false still
                // performs the query.
                var value = new TrackGroupsModel
                {
                    Id = track.Id,
                    Name = track.Name,
                    EducationSystem = track.EducationSystem,
                    CanWrite = _canWrite ?? false,
                    CanRead = _canRead ?? false,
                    Groups = [],
                };
                    
                // keep the track at its previous position
                ViewModel?.Items.Insert(index, value);
                
                await LoadGroups(value, force: false);
            }
        );
    }

    private async void AddGroup_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        var data    = ((sender as Button)?.Parent as FrameworkElement)?.DataContext;

        if (data is not TrackGroupsModel track)
            return;

        // The study system chooses the form: PerClass uses AddGroup and PerModule uses
        // AddGroupMld; any other value throws.
        switch (track.EducationSystem.StudySystem)
        {
            case StudySystem.PerClass:
                await App.ShowForm
                (
                    new AddGroup(track.Id),
                    async args =>
                    {
                        if (args.IsCancelled)
                            return;

                        // Reloads that track's groups with force so the new group appears.
                        await LoadGroups(trackId: track.Id);
                    }
                );

                break;
            case StudySystem.PerModule:
                await App.ShowForm
                (
                    new AddGroupMld(track.Id),
                    async args =>
                    {
                        if (args.IsCancelled)
                            return;

                        await LoadGroups(trackId: track.Id);
                    }
                );

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private async void GroupEdit_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();

        // Uses the routed event's Source instead of the sender to reach the menu item, then its
        // ContextMenu's placement target, whose DataContext is the group.
        if (((((e.Source as FrameworkElement)?.Parent as ContextMenu)?.PlacementTarget as FrameworkElement)?.DataContext)
            is not GroupModel group)
            return;

        // Same form choice as AddGroup_OnClick, based on the study system of the group's own
        // track; here the group's id is passed so the form edits it.
        switch (group.Track.EducationSystem.StudySystem)
        {
            case StudySystem.PerClass:
                await App.ShowForm
                (
                    new AddGroup(group.TrackId, group.Id),
                    async args =>
                    {
                        if (args.IsCancelled)
                            return;

                        await LoadGroups(trackId: group.TrackId);
                    }
                );

                break;
            case StudySystem.PerModule:
                await App.ShowForm
                (
                    new AddGroupMld(group.TrackId, group.Id),
                    async args =>
                    {
                        if (args.IsCancelled)
                            return;

                        await LoadGroups(trackId: group.TrackId);
                    }
                );

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void GroupDelete_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        var data    = ((((MenuItem) sender).Parent as ContextMenu)?.PlacementTarget as FrameworkElement)?.DataContext;

        if (data is not GroupModel group)
            return;

        App.Ask($"{R.TracksView_Are_you_sure_to_delete__0__definitely__.FormatWith(group.Name)}", yesLabel: $"{Delete.ToUpper()}",
            onYes: async () =>
            {
                try
                {
                    await App.Get<GroupClient>().DeleteByIdAsync(group.Id);
                    // After the server delete, the owning track's groups are fetched again instead
                    // of removing the single entry.
                    await LoadGroups(trackId: group.TrackId);
                }
                catch (Exception ex)
                {
                    await App.ShowError(ex, true);
                }
            });
    }

    /// <summary>
    /// With force false, a track that already has groups is left alone. Otherwise its groups are
    /// cleared before the lock is taken and refilled from the server.
    /// </summary>
    private async Task LoadGroups(TrackGroupsModel track, bool force = false)
    {
        if (track == null!)
            return;

        if (!force && track.Groups.Any())
            return;

        track.Groups.Clear();

        // Because of ConfigureAwait(false), the rest of the method may run off the UI thread,
        // which is why each append goes through Dispatcher.InvokeAsync.
        await using var _ = await _asyncLock.LockAsync(CancellationToken.None).ConfigureAwait(false);

        await foreach (var group in App.Get<GroupClient>().Query(e => e.TrackId = track.Id).ConfigureAwait(false))
        {
            await Dispatcher.InvokeAsync(() =>
            {
                // Skips ids that are already present, so loads of the same track that overlap do
                // not add the same group twice.
                if (track.Groups.Any(e => e.Id == group.Id))
                    return;

                // Adds a copy of the queried group carrying this view's cached permissions;
                // unresolved permissions count as false.
                track.Groups.Add(group with
                {
                    CanWrite = _canWrite ?? false,
                    CanRead = _canRead ?? false
                });
            });
        }
    }

    /// <summary>
    /// Finds the track by id in the current list and force-reloads its groups; an id that is not in
    /// the list does nothing.
    /// </summary>
    private async Task LoadGroups(Id trackId)
    {
        var track = ViewModel?.Items.FirstOrDefault(e => e.Id == trackId);

        if (track != null)
            await LoadGroups(track, force: true);
    }

    private void Groups_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if ((sender as ListBox)?.SelectedItem is not GroupModel group)
            return;

        // Opens the group selected in the list; a click that leaves no group selected is ignored.
        SelectedGroup?.Invoke(sender, new EventArgs<GroupModel>(group));
    }

    private void GroupMore_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        var data    = ((((MenuItem) sender).Parent as ContextMenu)?.PlacementTarget as FrameworkElement)?.DataContext;

        if (data is not GroupModel group)
            return;

        SelectedGroup?.Invoke(sender, new EventArgs<GroupModel>(group));
    }

    private async void Send_Sms_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        var data = ((((MenuItem) sender).Parent as ContextMenu)?.PlacementTarget as FrameworkElement)?.DataContext;

        if (data is not GroupModel group)
            return;
        
        // Builds a dialog with a single multi-line text field keyed "Text" for the message body.
        var dialog = new MaterialDialog {Title = R.Send_sms_to_all_students_enrolled_in__0_.FormatWith(group.Name)};
        dialog.Form = new MaterialForm
        {
            new StringSchema
            {
                // The validator returns null for valid input. Empty text gives the required
                // message, text longer than MaximumSmsTextLength gives the length message, and
                // anything else passes.
                Key           = "Text",
                IconVisibility = Visibility.Hidden,
                Validation = value => value.IsEmpty()
                    ? R.Value_is_required_
                    : value.Length > MaximumSmsTextLength
                        ? R.The_max_length_for_sms_is__0__characters.FormatWith(MaximumSmsTextLength)
                        : null,
            
                IsMultiLine = true
            }
        };
        
        await App.ShowForm
        (
            dialog, title: null, R.SEND,
            form =>
            {
                // Creates one delivery batch whose body is the form's first value, addressed only
                // to this group, while a progress message is shown. The callback receives null on
                // success.
                App.ShowProgress(() => App.Get<DeliveryBatchClient>().Add(new DeliveryBatchCreateForm
                {
                    SmsDetails = new()
                    {
                        Body = form.GetValuesList().FirstOrDefault()?.ToString()
                    },
                    Groups = [group.Id],
                }), async error =>
                {
                    // On success, a confirmation is shown and the form is closed. On failure the
                    // form stays open so the text can be resent.
                    if (error == null)
                    {
                        App.ShowSuccess(
                            R.Sms_sent_to__0__successfully_.FormatWith(group.Name));
                        App.CloseForm();
                        return;
                    }

                    await App.ShowError(error, false);

                    // When the error status is PaymentRequired, the configured SMS page is opened
                    // after the error is shown.
                    if (error.Status == HttpStatusCode.PaymentRequired)
                        App.OpenUrl(SdkSetting.SmsPage);
                }, message: R.Send_Sms_OnClick_Send_sms_to__0_.FormatWith(group.Name));
            }, cancel: R.CANCEL);
    }
    #endregion

    #region IRefresh

    /// <summary>
    /// Called when the view becomes visible and from the list's double-click. Permissions are
    /// checked only on the first call.
    /// </summary>
    public async void Refresh()
    {
        _canWrite ??= App.Has<TrackModel>(EntityAction.Write);
        _canRead  ??= App.Has<TrackModel>(EntityAction.Read);

        if (ViewModel?.Items.Any() ?? false)
        {
            // Iterates over a snapshot taken with ToList, so changes to Items during the awaits,
            // such as LoadTrack's remove and insert, do not break the loop. Only tracks without
            // groups are queried.
            foreach (var track in ViewModel!.Items.ToList())
                await LoadGroups(track, force: false);
        }
        else
        {
            // With no items, or no view model, loading the track list is left to the view model.
            ViewModel?.Refresh();
        }
    }

    #endregion
}
