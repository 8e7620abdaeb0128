/*
 * Code-behind for the desktop main window. It holds the main navigation frame, an account and
 * workspace popup, a flyout for the settings, about and notifications panels, a dialog host for
 * forms and a snackbar for toasts. Click handlers record the click and then open one of these
 * parts or navigate through App. The flyout depends on shared state: callers set _flyoutContent
 * first and then open the flyout, and the open-changed handler reads that field to choose the
 * panel. The badge and the upgrade button are refreshed asynchronously from server clients, and
 * the controls are then updated on the dispatcher.
 */
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Portal;
using galneTra.Academics.ViewModels.Finances.Pricings;
using galneTra.Academics.ViewModels.Finances.Pricings.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.WPF.Shared.Server;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.UI.Desktop.Platform.Settings;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace galneTra.UI.Desktop.Auth;

/// <summary>
///     Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow
{
    /// <summary>
    /// Chooses which panel the flyout loads when it opens; the value is kept in _flyoutContent from
    /// the click until the IsOpenChanged handler reads it.
    /// </summary>
    private enum FlyoutContent
    {
        Settings,
        About,
        Notifications
    }

    private FlyoutContent _flyoutContent;

    public MainWindow()
    {
        InitializeComponent();
        // Binds the snackbar to the 10-second queue so that messages sent through ShowToast appear
        // in it.
        _snackbar.MessageQueue = MessagesQueue;
        Loaded += (_, _) => this.Handle();
    }

    /// <summary>
    ///     Used for showing a toast with the specified message
    /// </summary>
    private SnackbarMessageQueue MessagesQueue { get; } = new(TimeSpan.FromSeconds(10));

    private void Logout_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        // Navigation and popup closing are queued on the dispatcher; the logout event is only
        // tracked when the popup resource is found.
        Dispatcher.InvokeAsync(() =>
        {
            _main_frame.Navigate(new LoginView());
            var popup = FindResource("_account_popup") as Popup;
            if (popup is null) return;
            popup.IsOpen = false;
            this.TrackEvent("onLogOut");
        });
    }

    private void _POPUP_BUTTON_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        var popup = FindResource("_account_popup") as Popup;
        if (popup is null) return;

        var account = App.Settings.Workspace.Account;
        // If the account belongs to an organization, the popup shows that organization; otherwise
        // it falls back to the workspace itself, and every field stays null when both are null.
        var current = account?.Organization ?? App.Settings.Workspace;
        // A missing module or child list becomes an empty collection, so the popup bindings never
        // get null. IsLeaf marks only the last child; with three children, only index 2 gets true.
        popup.DataContext = new WorkspaceView
        {
            Name = current?.Name,
            Description = current?.Description,
            LogoId = current?.LogoId,
            ParentId = current?.ParentId,
            Account = account,
            Items = current?.Modules?.Select(m => new WorkspaceItem(IconFor(m))
            {
                Id = m.Id,
                Name = m.Name,
                Description = m.Description,
                EntityName = m.EntityName,
                Entity = m.Entity,
                EntityId = m.EntityId
            }).ToObservableCollection() ?? new ObservableCollection<WorkspaceItem>(),
            Children = current?.Children?
                           .Select((child, index) => new WorkspaceView
                           {
                               Id = child.Id,
                               Name = child.Name,
                               Description = child.Description,
                               LogoId = child.LogoId,
                               ParentId = child.ParentId,
                               IsLeaf = index == (current.Children ?? []).Count - 1
                           })
                           .ToObservableCollection() ??
                       new ObservableCollection<WorkspaceView>()
        };
        _account_panel.DataContext = account;

        // Anchors the popup to the clicked button; if the sender is not a Button, the target is
        // null.
        popup.PlacementTarget = sender as Button;
        popup.IsOpen = true;
    }

    internal Task ShowForm(UserControl form, DialogClosingEventHandler onClosing = null,
        Action<FormClosedEventArgs> onClosed = null, bool closeOnClickAway = true, bool topDialog = false)
    {
        // A normal form replaces any open form, while a top dialog uses the "RootDialog2"
        // identifier and leaves _dialog open.
        if (!topDialog && _dialog.IsOpen)
            _dialog.IsOpen = false;

        var identifier = topDialog ? "RootDialog2" : "RootDialog";

        var isCancelled = false;
        _dialog.CloseOnClickAway = closeOnClickAway;
        _dialog.CloseOnClickAwayParameter = "closeOnClickAway";
        // Each call adds a closing handler to the dialog host that removes itself after its first
        // run. A click-away close is reported as cancelled because it carries the
        // "closeOnClickAway" parameter.
        DialogClosingEventHandler closingHandler = null;
        closingHandler = (_, args) =>
        {
            isCancelled = args.IsCancelled || args.Parameter is string a && a == "closeOnClickAway";
            _dialog.DialogClosingCallback -= closingHandler;
        };
        _dialog.DialogClosingCallback += closingHandler;
        // Closing and closed handlers are passed only when a callback is given. onClosed receives
        // cancelled as true when the closing handler saw a cancel or the close parameter was the
        // click-away string. The task returned is the one from DialogHost.Show.
        if (onClosing is not null || onClosed is not null)
            return DialogHost.Show(form, identifier, null, onClosing, (_, args) => onClosed?.Invoke(new FormClosedEventArgs(args.Session, args.RoutedEvent, isCancelled || args.Parameter is string a && a == "closeOnClickAway")));
        return DialogHost.Show(form, identifier);
    }

    /// <summary>
    /// Because this is async void, callers cannot await it or observe its errors; the close runs on
    /// the dispatcher, so it can be called from any thread.
    /// </summary>
    internal async void CloseForm()
    {
        await Dispatcher.InvokeAsync(()=>{
            if (_dialog.IsOpen)
                _dialog.IsOpen = false;
            return _dialog.IsOpen;
        });
    }

    internal void ShowToast(string toastMessage, bool promote = false)
    {
        // Empty messages are dropped. Clearing the queue first makes a new toast replace pending
        // ones instead of waiting behind them, and the Close action clears the queue as well.
        if (toastMessage.IsEmpty()) return;
        Dispatcher.InvokeAsync(() =>
        {
            MessagesQueue.Clear();
            MessagesQueue.DiscardDuplicates = true;
            MessagesQueue.Enqueue(toastMessage, R.Close_, () => MessagesQueue.Clear(), promote);
        });
    }

    private void OpenNotifications_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        _flyoutContent = FlyoutContent.Notifications;
        _flyout.IsOpen = true;
    }

    private void OpenSettings_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        _flyoutContent = FlyoutContent.Settings;
        _flyout.IsOpen = true;
    }

    /// <summary>
    /// Runs on both open and close, but only an open loads a panel, chosen by the _flyoutContent
    /// set just before IsOpen = true. Each open navigates to a new panel instance.
    /// </summary>
    private void SettingFlyout_OnIsOpenChanged(object sender, RoutedEventArgs a)
    {
        if (!_flyout.IsOpen)
            return;

        switch (_flyoutContent)
        {
            case FlyoutContent.Settings:
                _flyout.Header = R.Settings;
                _flyout_frame.Navigate(new SettingsPanel());
                break;
            case FlyoutContent.About:
                _flyout.Header = R.About;
                _flyout_frame.Navigate(new AboutPanel());
                break;
            case FlyoutContent.Notifications:
                _flyout.Header = R.Notifications;
                _flyout_frame.Navigate(new NotificationPanel());
                break;
        }
    }

    private void OpenAbout_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        _flyoutContent = FlyoutContent.About;
        _flyout.IsOpen = true;
    }

    private void OpenFeedback_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();
        ShowForm(new FeedBackForm());
    }

    private void OpenUpgrade_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();
        // The upgrade prompt reuses the licensing limitation form, with a fixed title and detail
        // taken from resources.
        var error = new galneTra.Platform.Standard.Models.Error
        {
            Title = R.Get_more_out_of_galneTra,
            Detail = R.Upgrade_your_license
        };
        ShowForm(new Platform.Licensing.LimitationForm(error));
    }

    public async void UpdateNotificationsBadge(bool clear = false)
    {
        // Yields so the caller continues before the count request. Passing clear skips the
        // request, and a count of zero sets the badge to null instead of "0".
        await Task.Yield();
        var notificationCount = clear ? 0 : await App.Get<NotificationClient>().Count().NoThrow();
        await Dispatcher.InvokeAsync(() => _notification_badge.Badge = notificationCount == 0 ? null : notificationCount.ToString());
    }

    public async void UpdateUpgradeButtonVisibility()
    {
        await Task.Yield();
        // Nothing changes for UWP installs. Otherwise the button is shown only when the license,
        // converted to PricingUpdateForm, is named R.Free, and it is collapsed for a null result
        // or any other name.
        if (App.Settings?.Update?.IsUwp is true)
            return;
        var license = await App.Get<LicenseClient>().Get().NoThrow();
        await Dispatcher.InvokeAsync(() => _upgrade_button.Visibility =
            ((PricingUpdateForm)license)?.Name == R.Free ? Visibility.Visible : Visibility.Collapsed);
    }

    internal void CloseFlyout(Action closingFinished)
    {
        _flyout.IsOpen = false;
        // Blocks the calling thread in 50 ms steps until IsOpen reads false.
        while (_flyout.IsOpen)
            Task.Delay(50).Wait();

        // Runs the callback 500 ms after the flyout raises ClosingFinished, then unsubscribes, so
        // each CloseFlyout call fires its callback once.
        async void OnClosingFinished(object sender, RoutedEventArgs args)
        {
            await Task.Delay(500);
            closingFinished();
            _flyout.ClosingFinished -= OnClosingFinished;
        }

        _flyout.ClosingFinished += OnClosingFinished;
    }
    
    /// <summary>
    /// Uses the same order as the click handlers: the content must be set before opening, because
    /// opening triggers the panel load.
    /// </summary>
    internal void OpenSettings()
    {
        _flyoutContent = FlyoutContent.Settings;
        _flyout.IsOpen = true;
    }

    private void Workspace_OnClick(object sender, RoutedEventArgs e)
    {
        // Ignores clicks on elements that carry no WorkspaceItem; the popup closes before
        // navigation starts.
        if ((sender as FrameworkElement)?.DataContext is not WorkspaceItem module) return;
        ClosePopup();
        App.Navigate(module);
    }

    private void Org_OnClick(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.DataContext is not OrganizationSpace organization) return;
        ClosePopup();
        SwitchToOrganization(organization);
    }

    private void Parent_OnClick(object sender, RoutedEventArgs e)
    {
        // Acts only on a WorkspaceView that has a ParentId. The account update task is discarded,
        // so its failures are not observed here.
        if ((sender as FrameworkElement)?.DataContext is not WorkspaceView { ParentId: { } parentId }) return;
        ClosePopup();
        _ = App.UpdateAccount(null, null, parentId);
    }

    private void ClosePopup()
    {
        var popup = FindResource("_account_popup") as Popup;
        if (popup is not null) popup.IsOpen = false;
    }

    private static void SwitchToOrganization(OrganizationSpace organization)
    {
        // Prefer the admin module of the organization; otherwise navigate to its
        // first available module.
        var moduleSpace = organization.Modules?.FirstOrDefault(m => m.Entity == (EntityKind)UxSpace.AdminUx)
                          ?? organization.Modules?.FirstOrDefault();
        if (moduleSpace is not null)
        {
            App.Navigate(moduleSpace);
            return;
        }
        // When the organization has no modules at all, the account is switched to the
        // organization's id instead.
        _ = App.UpdateAccount(null, null, organization.Id);
    }

    /// <summary>
    /// Each guard compares Entity with a UxSpace value cast to EntityKind; for example, StudyUx
    /// gives BookOpenPageVariant, and an entity not listed falls through to Home.
    /// </summary>
    private static PackIconKind IconFor(ModuleSpace module) => module.Entity switch
    {
        _ when module.Entity == (EntityKind)UxSpace.AdminUx => PackIconKind.AccountGroup,
        _ when module.Entity == (EntityKind)UxSpace.StaffUx => PackIconKind.CardAccountDetails,
        _ when module.Entity == (EntityKind)UxSpace.StudyUx => PackIconKind.BookOpenPageVariant,
        _ when module.Entity == (EntityKind)UxSpace.AccountingUx => PackIconKind.CurrencyUsd,
        _ when module.Entity == (EntityKind)UxSpace.SecretaryUx => PackIconKind.PencilBox,
        _ when module.Entity == (EntityKind)UxSpace.StudentUx => PackIconKind.ClipboardAccount,
        _ when module.Entity == (EntityKind)UxSpace.GuardianUx => PackIconKind.AccountHardHat,
        _ when module.Entity == (EntityKind)UxSpace.AssistantUx => PackIconKind.FaceManProfile,
        _ when module.Entity == (EntityKind)UxSpace.SystemUx => PackIconKind.CarCog,
        _ => PackIconKind.Home
    };
}
