/*
 * Code-behind for a WPF page that lists staff members. It creates its own StaffsViewModel and
 * binds the search box, list, department selector, state display and header to it through
 * ReactiveUI. Button and context-menu clicks open forms, navigate, open a chat, delete or export.
 * Context-menu handlers get the clicked StaffModel from the DataContext of the menu's placement
 * target. A successful add or edit form re-executes the view model's Command, and a successful
 * delete calls Refresh.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.WPF.Exports;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.UI.Desktop.Platform.Accounts;
using galneTra.UI.Desktop.Platform.Data;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using MaterialForms;
using ReactiveUI;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace galneTra.UI.Desktop.Platform.Staffs;

public partial class StaffsView : Page, IViewFor<StaffsViewModel>, IActivatableView, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty
        = DependencyProperty.Register(nameof(ViewModel), typeof(StaffsViewModel), typeof(StaffsView), new
            PropertyMetadata(null));

    public StaffsView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);

        DataContextChanged += delegate { ViewModel = DataContext as StaffsViewModel; };

        DataContext = new StaffsViewModel();

        // This binding is two-way, so typing updates SearchText and changes to SearchText update
        // the box. The bindings below flow only from the view model to the view.
        this.Bind(ViewModel, e => e.SearchText, v => v._search_box.Text);

        this.OneWayBind(ViewModel, e => e.Items, v => v._staff_list.ItemsSource);

        this.OneWayBind(ViewModel, e => e.Departments, v => v._department_selector.ItemsSource);

        this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);

        this.OneWayBind(ViewModel, e => e.Title, v => v._page_header.Title);
    }

    async void AddButton_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        await App.ShowForm
            (new AddStaff(), args =>
                {
                    // A cancelled form leaves the list as it is. Subscribe is needed because a
                    // ReactiveCommand's Execute observable does nothing until it is subscribed.
                    if (!args.IsCancelled) ViewModel?.Command?.Execute().Subscribe();
                }
            );
    }

    async void AddByEmail_OnClick(object a, RoutedEventArgs e)
    {
        WpfLogger.TrackClick(this);

        // No callback is passed, so the list is not reloaded after this form closes.
        await App.ShowForm(new AddStaffByEmail(), (Action?)null);
    }


    async void Print_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        // Loads the workspace's school so the export can include it alongside the rows.
        var school = await App.Get<SchoolClient>().ByIdAsync(App.Settings.Workspace.SchoolId);

        // Staff are sorted by full name before export. With no view model the list is empty, so
        // WithMax receives 0.
        var staffs = ViewModel?.Items.OrderBy(e => e.Account.FullName).ToList() ?? [];

        await App.ShowForm(new ExportTo(s => s
                .WithData(x => x.Add(school))
                .Add<StaffModel>(v => v
                    .Named(R.Staff_List)
                    .WithMax(staffs.Count())
                    .From(() => staffs.ToAsyncEnumerable())
                    .Map(m => m.Property<string>(Lang.FirstName, e => e.Account.FirstName)
                        .Property<string>(Lang.LastName, e => e.Account.LastName)
                        .Property<string>(R.Matricule, e => e.Number)
                        .Property<string>(R.Department, e => e.JobPosition.Department)
                    )
                )
        ), (Action?)null, false);
    }


    async void Edit_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick(this);

        // The handler returns silently unless the click came from a menu item inside a context
        // menu whose target element is bound to a StaffModel.
        if (e.Source is not MenuItem menuItem ||
            menuItem.Parent is not ContextMenu contextMenu ||
            ((FrameworkElement)contextMenu.PlacementTarget).DataContext is not StaffModel context
           ) return;

        // Passing the staff Id opens the same form used for adding, this time for the existing
        // record.
        await App.ShowForm(new AddStaff(context.Id), args =>
            {
                if (!args.IsCancelled) ViewModel?.Command.Execute().Subscribe();
            }
        );
    }

    void Delete_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick(this);

        if (e.Source is not MenuItem menuItem ||
            menuItem.Parent is not ContextMenu contextMenu ||
            ((FrameworkElement)contextMenu.PlacementTarget).DataContext is not StaffModel context
           ) return;

        // The delete runs only from the confirmation's yes callback. A failure is shown through
        // ShowError rather than rethrown, and the list refreshes only after a successful delete.
        App.Ask(string.Format(R.StaffsView_Are_you_sure_to_delete__0__from_the_database__, context.Account.FullName),
            yesLabel: Lang.Delete.ToUpper(),
            onYes: async () =>
            {
                try
                {
                    await App.Get<StaffClient>().DeleteByIdAsync(context.Id);

                    ViewModel?.Refresh();
                }
                catch (Exception ex)
                {
                    await App.ShowError(ex);
                }
            });
    }

    void More_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick(this);

        if (e.Source is not MenuItem mi ||
            mi.Parent is not ContextMenu cm ||
            ((FrameworkElement)cm.PlacementTarget).DataContext is not StaffModel context
           ) return;

        // Navigation is queued on the dispatcher, so it runs after the current click handling
        // completes.
        Dispatcher.InvokeAsync(() => App.Navigate(new StaffView(context)));
    }

    void Send_Message_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        // The menu is taken from sender with direct casts, and only the final DataContext type is
        // checked.
        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent)
            .PlacementTarget).DataContext is not StaffModel context
           )
            return;

        // The recipient list holds the single account of the clicked staff member.
        App.ShowChat(Id.Empty, ReceivorType.Accounts, [context.AccountId]);
    }

    void ActivateAccount_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent)
            .PlacementTarget).DataContext is not StaffModel context
           )
            return;

        // Without write permission on accounts, nothing happens and no message is shown.
        if (App.CanWrite<AccountModel>())
            App.ShowForm(new AddAccount(context.Id,
                    string.Format(R.Activate__0__account, context.Account.FullName)
                ),
                (Action?)null
            );
    }

    void OnDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // A double-click with no selected item is ignored.
        if (sender is not ListBox staffs || staffs.SelectedItem == null)
            return;

        Dispatcher.InvokeAsync(() => App.Navigate(new StaffView((StaffModel)staffs.SelectedItem)));
    }

    void OnDepartmentSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // When nothing new is selected, AddedItems is empty and null is assigned as the
        // department.
        var department = e.AddedItems.Count > 0 ? e.AddedItems[0] as NamedValue<string> : null;

        if (ViewModel is not null)
            ViewModel.SelectedDepartment = department;
    }


    public async void Refresh() =>
        ViewModel?.Refresh();

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // A value that is not a StaffsViewModel (other than null) makes this cast throw
        // InvalidCastException.
        set => ViewModel = (StaffsViewModel?)value;
    }

    public StaffsViewModel? ViewModel
    {
        // The view model is stored in the dependency property, so WPF bindings and DataContext
        // changes see the same instance.
        get => (StaffsViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
