/*
 * Shows the study tracks as cards, each with its own list of class groups, and handles adding,
 * editing and deleting tracks and groups, opening a group and sending an SMS to a group. The view
 * model supplies Items, UxState and Title through one-way bindings. The view fills each track's
 * Groups itself: LoadGroups streams them from GroupClient under one shared AsyncLock and adds them
 * on the dispatcher. The permission flags _canWrite and _canRead are read once in Refresh and
 * copied onto every track and group model, so the context-menu bindings can enable or disable
 * their items. After a form or confirmation closes, the code reloads only the affected track or
 * its groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DynamicData;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Cms;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Processing.Exceptions;
using galneTra.Platform.Standard.Models.SearchFilter;
using galneTra.Platform.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Portal.Standard;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.Views.Pedagogy.Groups;
using MahApps.Metro.IconPacks;
using MaterialForms;
using ReactiveUI;
using EventArgs = System.EventArgs;

namespace galneTra.UI.Desktop.Views.Pedagogy.Tracks;
/// <summary>
/// Interaction logic for TracksView.xaml
/// </summary>
public partial class TracksView : IViewFor<TracksViewModel>, IRefresh
{
    /// <summary>
    /// Backing dependency property for ViewModel, which the ReactiveUI bindings and IViewFor read
    /// and set. It defaults to null.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty
        = DependencyProperty.Register(nameof(ViewModel),
            typeof(TracksViewModel), typeof(TracksView), new PropertyMetadata(default(TracksViewModel)));

    /// <summary>
    /// Shared by every track on the page, so that only one group query at a time streams into the
    /// Groups collections.
    /// </summary>
    private readonly AsyncLock _asyncLock = new();
    /// <summary>
    /// Stays null until Refresh first calls App.Has. Models built before that get false, because
    /// null is turned into false when it is copied, so their write and read menu items stay
    /// disabled.
    /// </summary>
    private bool? _canWrite;
    private bool? _canRead;

    public TracksView(TracksViewModel tracksViewModel)
    {
        InitializeComponent();

        // Keeps ViewModel in step with DataContext. It is subscribed before DataContext is set, so
        // the assignment just below also sets ViewModel; a DataContext of any other type makes
        // ViewModel null.
        DataContextChanged += (_, _)
            => ViewModel = DataContext as TracksViewModel;

        DataContext = tracksViewModel;

        // Each item put into the bound list creates a card, and the card's Loaded event
        // (Track_OnLoaded) loads that track's groups.
        this.OneWayBind(ViewModel, e
            => e.Items, v => v._tracks.ItemsSource);

        this.OneWayBind(ViewModel, e
            => e.UxState, v => v._state.UxState);

        this.OneWayBind(ViewModel, e
            => e.Title, v => v._title_text.Text);

        // A group double-click and the "More" menu item both raise SelectedGroup, and this handler
        // turns that event into navigation.
        SelectedGroup += TracksViewOnSelectedGroup;

        // The empty-state action opens the add-track form with the first-track title. When the
        // form closes, the view model refreshes on the dispatcher whatever the form's result.
        _state.OnActionClick += async () =>
        {
            var title = Lang.Add_your_first_track;
            await App.ShowForm(new AddTrack(default, title), _ =>
            {
                Dispatcher.InvokeAsync(() =>
                {
                    ViewModel?.Refresh();
                });
            }, true);
        };

        // Runs only when the page becomes visible, not when it is hidden, and this is also when
        // the permission flags are first read.
        IsVisibleChanged += (_, arg) =>
        {
            // we refresh the content of the tracks only when the view is visible
            if ((bool)arg.NewValue)
            {
                Refresh();
            }
        };
    }

    public TracksViewModel? ViewModel
    {
        get => (TracksViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (TracksViewModel?)value;
    }

    private async void AddTrack_OnClick(object sender, RoutedEventArgs a)
    {
        // Cancelling does nothing. An Id result reloads just that track in place, and any other
        // result falls back to a full view-model refresh.
        await App.ShowForm(new AddTrack(), async args =>
        {
            if (args?.IsCancelled ?? false)
            {
                return;
            }

            // load the track

            if (args?.Parameter is Id trackId)
            {
                await LoadTrack(trackId);
                return;
            }

            ViewModel?.Refresh();
        });
    }

    private async void TrackEdit_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        // A context menu is not part of the card's visual tree, so the clicked card is reached
        // through PlacementTarget, whose DataContext must be a TrackGroupsModel; anything else
        // ends the handler.
        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not TrackGroupsModel track)
        {
            return;
        }

        await App.ShowForm(new AddTrack(track.Id), async args =>
        {
            if (args.IsCancelled)
            {
                return;
            }

            await LoadTrack(track.Id);
        });
    }

    private void TrackDelete_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not TrackGroupsModel track)
        {
            return;
        }

        // The server delete runs first, and the card is removed from Items only after it succeeds.
        // Any exception is shown instead and Items is left unchanged.
        App.Ask(string.Format(Lang.TracksView_Are_you_sure_to_delete__0__definitively__, track.Name),
            title: Lang.Delete.ToUpper(),
            accept: async () =>
            {
                try
                {
                    await App.Get<TrackClient>().DeleteByIdAsync(track.Id);

                    if (ViewModel == null)
                    {
                        return;
                    }

                    // If no item matches, o is null, Remove finds nothing and Items is left as it
                    // is.
                    var o = ViewModel.Items.FirstOrDefault(e => e.Id == track.Id);
                    ViewModel.Items.Remove(o);
                }
                catch (Exception e)
                {
                    await App.ShowError(e);
                }
            });
    }

    private async void Tracks_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Refresh queries groups only for tracks whose lists are still empty.
        Refresh();
    }

    public event EventHandler<EventArgs<GroupModel>>? SelectedGroup;

    private async void TracksViewOnSelectedGroup(object? sender, EventArgs<GroupModel> eventArgs)
    {
        // Navigation runs on the dispatcher and builds the group page from the group's Id alone.
        await Dispatcher.InvokeAsync(()
            => App.Navigate(new GroupView(eventArgs.Result.Id)));
    }

    private async void Track_OnMouseDoubleClick(object sender, MouseButtonEventArgs a)
    {
        // A double-click on a card forces its groups to reload, even if the list is already
        // filled.
        var track = ((FrameworkElement)sender).DataContext as TrackGroupsModel;

        await LoadGroups(track, true);
    }

    private async void Track_OnLoaded(object sender, RoutedEventArgs a)
    {
        // Runs when each card is created and loads its groups only if the card has none yet.
        var track = ((FrameworkElement)sender).DataContext as TrackGroupsModel;

        await LoadGroups(track);
    }

    /// <summary>
    /// Reloads the track that has the given ID
    /// </summary>
    /// <param name="trackId">The ID of the track that needs to be reloaded</param>
    private async Task LoadTrack(Id trackId)
    {
        // fetch the track from the API
        var track = await App.Get<TrackClient>()
            .ByIdAsync(trackId)
            .NoThrow();

        // If no track comes back, the reload ends and the existing card is left untouched.
        if (track == null)
        {
            return;
        }

        // Example: if the old track sits at index 2, the new model is inserted at index 2, so the
        // card keeps its place; a track not yet in Items is inserted at index 0, the front.
        await await Dispatcher.InvokeAsync(async () =>
        {
            // find the location of the old track
            var o = ViewModel?.Items.FirstOrDefault(e => e.Id == trackId);

            var oIndex = o == null ? 0 : ViewModel.Items.IndexOf(o);

            // remove the old 
            ViewModel?.Items.Remove(o);

            // reload the new model
            var newModel = new TrackGroupsModel
            {
                Id = track.Id,
                Name = track.Name,
                Level = track.EducationSystem.LevelName,
                StudySystem = track.EducationSystem.StudySystem,
                CanWrite = _canWrite ?? false,
                CanRead = _canRead ?? false,
                Groups = new ObservableCollection<GroupModel>()
            };

            // insert the new model
            ViewModel?.Items.Insert(oIndex, newModel);

            // The new model starts with an empty Groups collection, so this call without force
            // still queries the groups.
            await LoadGroups(newModel);
        });
    }

    private async void AddGroup_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        // The plus button sits in a DockPanel whose DataContext is the card's TrackGroupsModel.
        var track = (TrackGroupsModel)((FrameworkElement)((Button)sender).Parent).DataContext;

        // check the study system of this track
        switch (track.StudySystem)
        {
            // Regular tracks use AddGroup and Mld tracks use AddGroupMld, both given only the
            // track id, so the form adds a group. After a close that is not a cancel, that track's
            // groups are reloaded with force; any other study system throws.
            case StudySystem.Regular:
                await App.ShowForm(new AddGroup(track.Id), async args =>
                {
                    if (args.IsCancelled)
                    {
                        return;
                    }

                    await LoadGroups(track.Id);
                });
                break;

            case StudySystem.Mld:
                await App.ShowForm(new AddGroupMld(track.Id), async args =>
                {
                    if (args.IsCancelled)
                    {
                        return;
                    }

                    await LoadGroups(track.Id);
                });
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private async void GroupEdit_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();

        // get the DataContext of the element we clicked
        if (((FrameworkElement)e.Source).Parent is not ContextMenu contextMenu)
        {
            return;
        }

        // get the element that has sent this command
        if (contextMenu.PlacementTarget is not FrameworkElement placementTarget ||
            placementTarget.DataContext == null)
        {
            return;
        }

        if (placementTarget.DataContext is not GroupModel group)
        {
            return;
        }

        // check the study system of this track
        switch (group.Track.EducationSystem.StudySystem)
        {
            // The study system comes from the group's own Track, and both forms get the track id
            // and the group id.
            case StudySystem.Regular:
                await App.ShowForm(new AddGroup(group.TrackId, group.Id), async args =>
                {
                    if (args.IsCancelled)
                    {
                        return;
                    }

                    await LoadGroups(group.TrackId);
                });
                break;

            case StudySystem.Mld:
                await App.ShowForm(new AddGroupMld(group.TrackId, group.Id), async args =>
                {
                    if (args.IsCancelled)
                    {
                        return;
                    }

                    await LoadGroups(group.TrackId);
                });
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void GroupDelete_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not GroupModel group)
        {
            return;
        }

        App.Ask(string.Format(Lang.TracksView_Are_you_sure_to_delete__0__definitely__, group.Name),
            title: Lang.Delete.ToUpper(),
            accept: async () =>
            {
                try
                {
                    // Only after the delete succeeds are that track's groups reloaded with force;
                    // an exception from either call is shown.
                    await App.Get<GroupClient>().DeleteByIdAsync(group.Id);
                    await LoadGroups(group.TrackId);
                }
                catch (Exception e)
                {
                    await App.ShowError(e);
                }
            });
    }

    private async Task LoadGroups(TrackGroupsModel? track, bool force = false)
    {
        if (track == null)
        {
            return;
        }

        // Without force, a track that already has groups is skipped, so only a first load or a
        // forced reload runs the query.
        if (!force && track.Groups.Any())
        {
            return;
        }

        // The list is cleared before the lock is taken, so it empties at once even while another
        // load is still streaming.
        track.Groups.Clear();

        // always load the latest groups
        await using var _ = await _asyncLock.LockAsync(CancellationToken.None)
            .ConfigureAwait(false);

        // ConfigureAwait(false) lets the loop body run off the UI thread, which is why every
        // change to Groups goes through Dispatcher.InvokeAsync.
        await foreach (var group in App.Get<GroupClient>()
            .Query(track.Id)
            .ConfigureAwait(false))
        {
            await Dispatcher.InvokeAsync(() =>
            {
                // Example: loads A and B both clear the list, then B waits for the lock while A
                // adds the groups. When B then streams the same groups, each Id is already present
                // and is skipped, so nothing is doubled.
                if (track.Groups.Any(e => e.Id == group.Id))
                {
                    return;
                }

                // Each group is copied with its CanWrite and CanRead set from the page flags,
                // which the group context menu binds to.
                track.Groups.Add(group with
                {
                    CanWrite = _canWrite ?? false,
                    CanRead = _canRead ?? false
                });
            });
        }
    }

    private async Task LoadGroups(Id trackId)
    {
        // Finds the card by id. An id that is not in Items returns without doing anything;
        // otherwise the card's groups are reloaded with force.
        var track = ViewModel?.Items.FirstOrDefault(e => e.Id == trackId);

        if (track == null)
        {
            return;
        }

        await LoadGroups(track, true);
    }

    private void Groups_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // SelectedItem is null when no row is selected, and then no event is raised.
        var group = ((ListBox)sender).SelectedItem;

        if (group == null)
        {
            return;
        }

        SelectedGroup?.Invoke(sender, new EventArgs<GroupModel>((GroupModel)group));
    }

    private void GroupMore_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not GroupModel group)
        {
            return;
        }

        SelectedGroup?.Invoke(sender, new EventArgs<GroupModel>(group));
    }


    private async void Send_Sms_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not GroupModel group)
        {
            return;
        }

        // The dialog has one multiline text field. Validation rejects empty text and anything
        // longer than 160 characters; for example, 161 characters shows the max-length message
        // with 160.
        var dialog = new MaterialDialog
        {
            Title = string.Format(Lang.Send_sms_to_all_students_enrolled_in__0_, group.Name),
            Form = new MaterialForm
            {
                new StringSchema
                {
                    Key = "Text",
                    IconVisibility = Visibility.Collapsed,
                    Validation = (value) =>
                    {
                        if (value.IsEmpty())
                        {
                            return Lang.Value_is_required_;
                        }

                        return value.Length > 160
                            ? string.Format(Lang.The_max_length_for_sms_is__0__characters, 160)
                            : null;
                    },
                    IsMultiLine = true
                }
            }
        };

        await App.ShowForm(dialog, null, Lang.SEND, form =>
        {
            // The message body is the form's first value, and the delivery targets only this
            // group's Id. On success a message is shown and the form closes; on error the error is
            // shown, and a Payment Required status also opens the portal's SMS page under the SDK
            // base URI.
            App.ShowProgress(() => App.Get<DeliveryClient>().Add(new CreateDeliveryForm()
            {
                SmsDetails = new SmsDeliveryDetails
                {
                    Body = form.GetValuesList().FirstOrDefault()?.ToString()
                },
                Groups = new HashSet<Id> { group.Id }
            }), async error =>
            {
                // was there an error in the delivery? if no the notify about the success
                if (error == null)
                {
                    App.ShowSuccess(string.Format(Lang.Sms_sent_to__0__successfully_, group.Name));
                    App.CloseForm();
                }
                else
                {
                    // show the error
                    await App.ShowError(error, false);

                    // show the button for recharge of sms balance   
                    if (error.Status == HttpStatusCode.PaymentRequired)
                    {
                        App.OpenUrl(SdkSetting.Uri.With("/portal/sms"));
                    }
                }
            },
            message: string.Format(Lang.Send_Sms_OnClick_Send_sms_to__0_, group.Name),
            dialogIdentifier: "RootDialog");
        }, Lang.CANCEL);
    }

    public async void Refresh()
    {
        // ??= means the permissions are requested only once for the life of the page and reused
        // afterwards.
        _canWrite ??= App.Has<TrackModel>(EntityAction.Write);
        _canRead ??= App.Has<TrackModel>(EntityAction.Read);

        // When tracks exist, each card's groups are loaded one after another and cards that are
        // already filled are skipped. An empty list instead asks the view model to reload the
        // tracks.
        if (ViewModel?.Items.Any() ?? false)
        {
            foreach (var track in ViewModel.Items.ToList())
            {
                await LoadGroups(track);
            }
        }
        else
        {
            ViewModel?.Refresh();
        }
    }
}
