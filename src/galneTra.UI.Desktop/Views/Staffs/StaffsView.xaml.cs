/*
 * Shows staff grouped by department and lets the user open, edit, delete, message or activate each
 * one, and export the list. The constructor creates the StaffsViewModel, binds the search box both
 * ways and the groups, state and title one way. Every department is an Expander holding its own
 * staff list. Each context-menu handler finds its StaffModel through the menu's PlacementTarget.
 * The shared _isFirstTime flag makes the first Expander open once after load, and again after each
 * saved add or edit, while Expander_Expanded keeps only one group open.
 */
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Exceptions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.WPF.Export;
using galneTra.Platform.WPF.Shared.Extensions;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.Ioc;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.ViewModels.Enums;
using galneTra.UI.Desktop.Views.Accounts;
using galneTra.UI.Desktop.Views.Data;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Staffs;

/// <summary>
/// The StaffsView class represents a user interface component for managing staffs.
/// </summary>
public partial class StaffsView : IViewFor<StaffsViewModel>, IRefresh
{
    /// <summary>
    /// A static readonly field representing a dependency property for the ViewModel.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(StaffsViewModel), typeof(StaffsView), new PropertyMetadata(null));

    /// <summary>
    /// While true, the next Loaded of a department list or DataContextChanged of the outer list
    /// expands the first Expander and clears the flag. Add and Edit set it again after a save, so
    /// the reloaded groups reopen the first one.
    /// </summary>
    bool _isFirstTime = true;

    /// <summary>
    /// Get or set the View model
    /// </summary>
    public StaffsViewModel? ViewModel
    {
        get => (StaffsViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // Casts the value, so a null clears the property, while an object of any other type throws
        // InvalidCastException.
        set => ViewModel = (StaffsViewModel?)value;
    }

    /// <summary>
    /// Constructor for the StaffsView class that sets the data context view model and binds the user interface elements to the view model properties.
    /// </summary>
    public StaffsView()
    {
        InitializeComponent();
        
        Tracky.TrackPageView(this);
        
        // This handler is attached before DataContext is set on the next line, so that assignment
        // already fills ViewModel. In the other order ViewModel would be null for the bindings and
        // for the AccountId line.
        DataContextChanged += (_, _) => { ViewModel = DataContext as StaffsViewModel; };

        DataContext = new StaffsViewModel(App.GetOrDefault<StaffClient>());
        
        this.Bind(ViewModel, x => x.SearchText, x => x._search_box.Text);
        this.OneWayBind(ViewModel, x => x.Items, x => x._staffs.ItemsSource);
        this.OneWayBind(ViewModel, x => x.UxState, x => x._state.UxState);
        this.OneWayBind(ViewModel, x => x.Title, x => x._title_text.Text);

        this.WhenAnyValue(x => x.ViewModel!.UxState)
            .Throttle(TimeSpan.Zero, RxApp.MainThreadScheduler)
            .Do(_ => _isFirstTime = true)
            .Subscribe();

        // The null-forgiving operator depends on the DataContext assignment above having filled
        // ViewModel.
        ViewModel!.AccountId = App.Settings.Account.Id;
    }

    public void Refresh() => ViewModel?.Refresh();

    async void AddButton_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        
        // A cancelled form leaves the list as it is. Otherwise the view model's command runs again
        // to reload the groups.
        await App.ShowForm(new AddStaff(), async args =>
        {
            if(args.IsCancelled) return;
            
            ViewModel?.Command?.Execute().Subscribe();
            _isFirstTime = true;
        }, modal: true);
    }

    async void Print_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        
        // The school comes from the signed-in account's SchoolId and is exported as data beside
        // the staff sheet.
        var school = await App.Get<SchoolClient>()
            .ByIdAsync(App.Settings.Account.SchoolId);

        // Flattens the groups the list currently shows into one list sorted by full name. For
        // example, departments holding [Zoe] and [Adam] give [Adam, Zoe]. If ItemsSource is null
        // or not department models, the empty collection gives an export with no rows.
        var staffs = (_staffs.ItemsSource as IEnumerable<DepartmentModel> ?? [])
            .SelectMany(e => e.Staffs)
            .OrderBy(e => e.Account.FullName)
            .ToList();

        await App.ShowForm(new ExportTo(s =>
        {
            s
                .WithData(x => x.Add(school))
                .Add<StaffModel>(v =>
                {
                    // The row count is passed as the maximum, and each staff member maps to four
                    // columns: first name, last name, number and department.
                    v.Named(global::galneTra.Platform.Geo.Standard.Lang.Staff_List)
                        .WithMax(staffs.Count)
                        .From(() => staffs.ToAsyncEnumerable())
                        .Map(m =>
                        {
                            m
                                .Property<string>(Lang.FirstName, e => e.Account.FirstName)
                                .Property<string>(Lang.LastName, e => e.Account.LastName)
                                .Property<string>(Lang.Matricule, e => e.Number)
                                .Property<string>(Lang.Department, e => e.JobPosition.Department);
                        });
                });
        }));
    }

    async void Edit_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        
        // The menu is declared with x:Shared False, so each ListBoxItem gets its own menu. Its
        // PlacementTarget is the row, whose DataContext is the StaffModel.
        var item   = (MenuItem)e.Source;
        var parent = (ContextMenu)item.Parent;

        if (parent.PlacementTarget is FrameworkElement { DataContext: StaffModel context })
        {
            // Passing the staff Id opens the form on that existing staff member instead of a blank
            // one.
            await App.ShowForm(new AddStaff(context.Id), async args =>
            {
                if(args.IsCancelled) return;

                ViewModel?.Command.Execute(System.Reactive.Unit.Default).Subscribe();
                _isFirstTime = true;
            }, modal: true);
        }
    }

    void Delete_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        
        var item   = (MenuItem)e.Source;
        var parent = (ContextMenu)item.Parent;
        // The item whose menu was opened supplies the data; a DataContext that is not a StaffModel
        // ends the handler without doing anything.
        var data   = ((FrameworkElement)parent.PlacementTarget).DataContext;

        if (data is not StaffModel context)
            return;
        
        // Deletion runs only in action1, after the user confirms. If the call fails, the error is
        // shown and the list is not refreshed.
        App.Ask(string.Format(Lang.StaffsView_Are_you_sure_to_delete__0__from_the_database__,
            context.Account.FullName), title: Lang.Delete.ToUpper(), action1: async () =>
        {
            try
            {
                await App.Get<StaffClient>()
                    .DeleteByIdAsync(context.Id);

                ViewModel?.Refresh();
            }
            catch (Exception ex)
            {
                await App.ShowError(ex, true);
            }
        });
    }

    void More_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        
        var item   = (MenuItem)e.Source;
        var parent = (ContextMenu)item.Parent;
        var data   = ((FrameworkElement)parent.PlacementTarget).DataContext;

        if (data is not StaffModel context)
            return;

        // Navigation is queued on the dispatcher, so it runs after the menu click has finished.
        Dispatcher.InvokeAsync(() => { App.Navigate(new StaffView(context)); });
    }

    void Send_Message_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        
        if (((ContextMenu)((MenuItem)sender).Parent).PlacementTarget is not FrameworkElement
            {
                DataContext: StaffModel context
            }) return;

        // Opens a chat addressed to the single account linked to this staff member.
        App.ShowChat(Id.Empty, ReceivorType.Accounts, [context.AccountId]);
    }

    void ActivateAccount_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        
        if (((ContextMenu)((MenuItem)sender).Parent).PlacementTarget is not FrameworkElement
            {
                DataContext: StaffModel context
            }) return;


        // Without write access to accounts, the click does nothing.
        if (App.CanWrite<AccountModel>())
            App.ShowForm(new AddAccount(context.Id, string.Format(Lang.Activate__0__account, context.Account.FullName), true), modal: true);
    }

    private void DepStaffList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var list = sender as ListBox;

        if (list is null)
            return;

        var item = list.SelectedValue;
    }

    private void DepStaffList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        var staffs = sender as ListBox;

        // A double-click on empty space, with nothing selected, does nothing.
        if (staffs?.SelectedItem is null)
            return;
        
        Dispatcher.InvokeAsync(() => { App.Navigate(new StaffView((StaffModel)staffs.SelectedItem)); });
    }

    void DepStaffList_Loaded(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        
        // Only the first department list to load after the flag was set expands anything.
        if (!_isFirstTime)
            return;

        var v = this.FindVisualChildren<Expander>().First();
        
        if (v is not null)
            v.IsExpanded = true;
            
        _isFirstTime = false;
    }

    private void Expander_Expanded(object sender, RoutedEventArgs a)
    {
        var controExpander = sender as Expander;
            
        // Collapses every Expander whose header text differs from the one just opened. Because the
        // comparison is by text, two departments with the same Name both stay open.
        foreach (var exp in this.FindVisualChildren<Expander>().Where(ep => controExpander is not null && ep.Header?.ToString() != controExpander.Header?.ToString()))
        {
            exp.IsExpanded = false;
        }
    }

    private void _STAFFS_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Does the same job as DepStaffList_Loaded, but when the outer list's DataContext changes;
        // FirstOrDefault lets an empty page pass without an Expander.
        if (!_isFirstTime)
            return;
        
        var v = this.FindVisualChildren<Expander>().FirstOrDefault();
        
        if (v is not null)
            v.IsExpanded = true;
            
        _isFirstTime = false;
    }
}
