/*
 * Hosts the application shell: a main frame that shows the login view or the chosen account space,
 * a right-hand flyout for settings, about or notifications, two nested dialog hosts for forms, and
 * a snackbar for toasts. The header buttons only record which panel is wanted and then open the
 * flyout. The flyout's open-changed handler builds that panel and navigates to it, so
 * _flyoutContent must be set before IsOpen. Picking a space in the account popup's tree writes the
 * school, student and staff ids into the shared account settings before navigating. Other views
 * use the internal methods to show forms and toasts or to close the flyout.
 */
using Humanizer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using galneTra.Platform.Standard.Extensions;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.Spaces.AdminSpace;
using galneTra.UI.Desktop.Spaces.PayrollSpace;
using galneTra.UI.Desktop.Spaces.SecretarySpace;
using galneTra.UI.Desktop.Spaces.StaffSpace;
using galneTra.UI.Desktop.Spaces.StudySpace;
using galneTra.UI.Desktop.Views.Finances;
using galneTra.UI.Desktop.Views.Settings;
using galneTra.App.Sdk.Communication;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.ViewModels.Enums;
using FormClosedEventArgs = galneTra.UI.Desktop.ViewModels.Enums.FormClosedEventArgs;

namespace galneTra.UI.Desktop.Views.Main;

///     <summary>
///     Interaction logic for MainWindow.xaml
///     </summary>
public partial class MainWindow : MetroWindow
{
    /// <summary>
    /// Each toast stays for ten seconds. The queue is attached to the snackbar in the constructor,
    /// and ShowToast clears it before every message.
    /// </summary>
    private SnackbarMessageQueue MessagesQueue { get; } = new(TimeSpan.FromSeconds(10));
    /// <summary>
    /// Holds the panel the flyout loads the next time it opens. The open buttons and OpenSettings
    /// set it, and SettingFlyout_OnIsOpenChanged reads it.
    /// </summary>
    private FlyoutContent _flyoutContent;


    public MainWindow()
    {
        InitializeComponent();
        // This must run after InitializeComponent, because _snackbar only exists once the markup
        // is loaded.
        _snackbar.MessageQueue = MessagesQueue;
    }




    private void Logout_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // Navigating away and closing the popup are queued on the dispatcher. The popup is a
        // window resource, so it is found by key, not by name.
        Dispatcher.InvokeAsync(() =>
        {
            _main_frame.Navigate(new LoginView());
            if (FindResource("_account_popup") is not Popup popup) return;
            popup.IsOpen = false;
            Tracky.TrackEvent(this, "onLogOut");
        });
    }



    void _POPUP_BUTTON_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        Popup popup = FindResource("_account_popup") as Popup;
        if (popup is null) return;
        // Anchors the popup under the clicked account button. StaysOpen is false in the markup, so
        // a click elsewhere closes it.
        popup.PlacementTarget = sender as Button;
        popup.IsOpen = true;
    }



    /// <summary>
    /// Rebinds the popup and the header account panel to the current account each time the popup
    /// opens, so they show the account as it is at that moment. Both get null when there are no
    /// settings.
    /// </summary>
    void AccountPopup_OnOpened(object sender, EventArgs e)
    {
        ((Popup) sender).DataContext = App.Settings?.Account;
        _account_panel.DataContext = App.Settings?.Account;
    }


    void OpenNotifications_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        _flyoutContent = FlyoutContent.Notifications;
        _flyout.IsOpen = true;
    }

    void OpenSettings_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        _flyoutContent = FlyoutContent.Settings;
        _flyout.IsOpen = true;
    }


    void SettingFlyout_OnIsOpenChanged(object sender, RoutedEventArgs a)
    {
        // This event also fires when the flyout closes, and only an opening loads a panel. A new
        // panel instance is created on every opening.
        if (!_flyout.IsOpen) return;
        switch (_flyoutContent)
        {
            case FlyoutContent.Settings:
                _flyout.Header = Lang.Settings;
                _flyout_frame.Navigate(new SettingsPanel());
                break;
            case FlyoutContent.About:
                _flyout.Header = Lang.About;
                _flyout_frame.Navigate(new AboutPanel());

                break;
            case FlyoutContent.Notifications:
                _flyout.Header = Lang.Notifications;
                _flyout_frame.Navigate(new NotificationPanel());

                break;
        }
    }

    void OpenAbout_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        _flyoutContent = FlyoutContent.About;
        _flyout.IsOpen = true;
    }

    void OpenFeedback_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        ShowForm(new FeedBackForm());
    }

    /// <summary>
    /// Shows the notification count on the bell badge. A count of zero, or clear set to true, sets
    /// the badge to null and hides it, while a count of 3 shows "3". Yielding first hands control
    /// back to the caller before the count is requested.
    /// </summary>
    public async void UpdateNotification(bool clear = false)
    {
        await Task.Yield();
        int notificationCount = clear ? 0 :
            await App.Get<NotificationClient>().Count().NoThrow();


        // The badge is set through the dispatcher because the awaits above may leave this method
        // running off the UI thread.
        Dispatcher.InvokeAsync(() => _notification_badge.Badge = notificationCount == 0
            ? null
            : notificationCount.ToString());
    }

    /// <summary>
    /// Closes the flyout, then runs closingFinished half a second after the flyout reports that its
    /// closing has finished. The handler unsubscribes itself, so each call runs the callback once.
    /// </summary>
    internal void CloseFlyout(Action closingFinished)
    {
        async void CloseFlyout1(object sender, RoutedEventArgs args)
        {
            await Task.Delay(500);
            closingFinished();
            _flyout.ClosingFinished -= CloseFlyout1;
        }
        _flyout.IsOpen = false;
        while (_flyout.IsOpen) Task.Delay(50).Wait();


        // The handler is attached only after IsOpen has been set to false.
        _flyout.ClosingFinished += CloseFlyout1;
    }

    internal void OpenSettings()
    {
        _flyoutContent = FlyoutContent.Settings;
        _flyout.IsOpen = true;
    }

    /// <summary>
    /// Shows a form in one of two nested dialog hosts. By default it uses the outer RootDialog;
    /// with topDialog set to true it uses the inner RootDialog2, so the form stacks over one that
    /// is already open. onClosed learns whether the dialog was cancelled or dismissed by a click
    /// away.
    /// </summary>
    internal Task ShowForm(
        UserControl form, 
        DialogClosingEventHandler? onClosing = default,
        Action<FormClosedEventArgs> onClosed = null, 
        bool closeOnClickAway = true,
        bool topDialog = false)
    {
        // A normal form replaces whatever the outer host is showing, while a top dialog leaves
        // that form open underneath.
        if (!topDialog && _dialog.IsOpen)  _dialog.IsOpen = false;

        const string defaultDialogId = "RootDialog";
        const string secondDialogId = "RootDialog2";
        string dialogId = topDialog ? secondDialogId : defaultDialogId;

        bool isCancelled = false;

        _dialog.CloseOnClickAway = closeOnClickAway;
        // A click away closes the dialog with this string as its parameter, which is how both
        // handlers below tell it apart from a normal close.
        _dialog.CloseOnClickAwayParameter = "closeOnClickAway";
        DialogClosingEventHandler closingHandler = null;
        closingHandler = (_, args) =>
        {
            isCancelled = args.IsCancelled || (args.Parameter is string b && b == "closeOnClickAway");
            _dialog.DialogClosingCallback -= closingHandler;
        };
        _dialog.DialogClosingCallback += closingHandler;

        // When neither callback is given, the plain overload is used and onClosed never runs.
        if (onClosing != default || onClosed != default)
            return DialogHost.Show(form, dialogId, null, onClosing, (_, args) =>
            {
                onClosed?.Invoke(
                    new FormClosedEventArgs(args.Session, args.RoutedEvent,
                        isCancelled || args.Parameter is string b && b == "closeOnClickAway"));
            });
        else return DialogHost.Show(form, dialogId);
    }

    /// <summary>
    /// Closes only the outer dialog host, on the dispatcher; a form in the inner RootDialog2 host
    /// is not closed here.
    /// </summary>
    internal async void CloseForm()
    {
        await Dispatcher.InvokeAsync(() =>
        {
            if (_dialog.IsOpen) _dialog.IsOpen = false;
            return _dialog.IsOpen;
        });
    }

    internal void ShowToast(string toastMessage, bool promote = false)
    {
        // Empty messages show nothing.
        if (toastMessage.IsEmpty()) return;
        Dispatcher.InvokeAsync(() =>
        {
            // Clearing the queue and discarding duplicates makes a new toast replace any pending
            // ones instead of waiting behind them. The Close action clears the queue as well.
            MessagesQueue.Clear();

            MessagesQueue.DiscardDuplicates = true;
            MessagesQueue.Enqueue(toastMessage, Lang.Close_, () => MessagesQueue.Clear()
                , promote);
        });
    }



    /// <summary>
    /// Copies the selected SpaceModel's ids into the shared account settings before navigating, so
    /// the new space has them when it is created. StaffId fills both AssistantId and StaffId.
    /// Administration and Management both open the admin space, and any other value goes back to
    /// the login view.
    /// </summary>
    void _SpaceTree_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        Dispatcher.InvokeAsync(() =>
        {
            if (sender is not TreeView { SelectedItem: SpaceModel model }) return;
            // The account object is cast to CreateAccountForm because that type carries SchoolId.
            var form = (CreateAccountForm)App.Settings.Account;
            form.SchoolId = model.SchoolId;
            App.Settings.Account.StudentId = model.StudentId;
            App.Settings.Account.AssistantId = model.StaffId;
            App.Settings.Account.StaffId = model.StaffId;
            switch (model.Space)
            {
                case UxSpace.Administration:
                case UxSpace.Management:
                    _main_frame.NavigationService.Navigate(new AdminSpace());
                    break;
                case UxSpace.Assistant:
                    _main_frame.NavigationService.Navigate(new StaffSpace());
                    break;
                case UxSpace.Student:
                    _main_frame.NavigationService.Navigate(new StudySpace());
                    break;
                case UxSpace.Economat:
                    _main_frame.NavigationService.Navigate(new EconomatView());
                    break;
                case UxSpace.Secretary:
                    _main_frame.NavigationService.Navigate(new SecretarySpace());
                    break;
                case UxSpace.Payroll:
                    _main_frame.NavigationService.Navigate(new PayrollSpace());
                    break;
                default:
                    _main_frame.NavigationService.Navigate(new LoginView());
                    break;
            }

            // The popup closes only after the new space has been navigated to.
            if (FindResource("_account_popup") is not Popup popup) return;
            popup.IsOpen = false;
        });
    }


        /// <summary>
        /// Expands the first tree item once the tree has loaded.
        /// </summary>
        private void _SpaceTree_OnLoaded(object sender, RoutedEventArgs a)
    {
        var first = ((sender as TreeView)?.FindVisualChildren<TreeViewItem>())?.FirstOrDefault();
        if (first != null) first.IsExpanded = true;
    }

    /// <summary>
    /// Each Expanded event bubbles up to the tree, which then collapses every visual item whose
    /// data context is not the tree's selected item.
    /// </summary>
    private void _SpaceTree_OnExpanded(object sender, RoutedEventArgs a)
    {
        foreach (var entry in ((TreeView)sender).FindVisualChildren<TreeViewItem>()
                     .Where(entry => entry.DataContext != ((TreeView?)sender)?.SelectedItem))
            entry.IsExpanded = false;
    }

    /// <summary>
    /// Expands the first item again whenever the tree gets a new data context, as it does on load.
    /// </summary>
    private void SpacesTree_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        var first = ((sender as TreeView)?.FindVisualChildren<TreeViewItem>())?.FirstOrDefault();
        if (first != null) first.IsExpanded = true;

    }

    /// <summary>
    /// The panels the shared flyout can load.
    /// </summary>
    private enum FlyoutContent
    {
        Settings,
        About,
        Notifications
    }
}
