/*
 * Shows one staff member's account entries in a list bound to a LogsViewmodel, and lets the user
 * delete a salary entry from a row's context menu or add one through a form. The view model is
 * built when Client is assigned and reaches ViewModel through DataContextChanged. StaffId, StartOn
 * and EndsOn work only after that. Every delete, added salary or double click ends in
 * ViewModel.Refresh.
 */
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Salaries;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Views.Staffs.Payroll;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.ViewModels.Enums;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Accounts;

/// <summary>
/// AccountLogs.xaml.cs
/// </summary>
internal partial class AccountLogs : IViewFor<LogsViewmodel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(LogsViewmodel), typeof(AccountLogs), new PropertyMetadata(default));

    public AccountLogs()
    {
        InitializeComponent();

        this.TrackPageView();

        // Assigning Client, or any DataContext, is how the view gets its view model; a DataContext
        // that is not a LogsViewmodel leaves ViewModel null.
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as LogsViewmodel;
        };

        this.OneWayBind(ViewModel, context => context.Items, view => view._items_control.ItemsSource);
        this.OneWayBind(ViewModel, context => context.UxState, view => view._state.UxState);
    }
    
    #region Properties
    /// <summary>
    /// Forwards to the view model, so reading or setting it before a view model exists throws
    /// NullReferenceException; StartOn and EndsOn behave the same.
    /// </summary>
    public Id StaffId
    {
        get => ViewModel.StaffId;
        set => ViewModel.StaffId = value;
    }

    public DateTime StartOn
    {
        get => ViewModel.StartOn;
        set => ViewModel.StartOn = value;
    }

    public DateTime EndsOn
    {
        get => ViewModel.EndsOn;
        set => ViewModel.EndsOn = value;
    }
    #endregion

    #region Commands
    private void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        // Walks from the clicked MenuItem to its ContextMenu and then to the Border the menu
        // opened on, whose DataContext is the row; a menu placed on anything but a Border makes
        // the casts throw.
        object context = ((Border)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;

        if (context is not SalaryModel salary)
        {
            return;
        }

        // Deletes only after the user confirms; a failed delete shows the error and skips the
        // refresh.
        App.ShowPrompt(string.Format(Platform.Geo.Standard.Lang.Are_you_are_sure_to_remove__0___, salary.Name), null, Platform.Geo.Standard.Lang.Delete.ToUpper(), async () =>
        {
            try
            {
                await App.Get<SalaryClient>().DeleteByIdAsync(salary.Id);
                Refresh();
            }
            catch (Exception e)
            {
                await App.ShowError(e, true);
            }
        });
    }

    private async void AddSalary_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        // Refreshes whenever the form's callback runs, whatever its arguments hold.
        await App.ShowForm(new AddSalary(StaffId), (_) =>
        {
            Refresh();
        }, true);
    }
    #endregion

    // <inheritdoc />
    public void Refresh()
    {
        ViewModel.Refresh();
    }

    #region Events
    private void _ITEMS_CONTROL_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        Refresh();
    }
    #endregion

    #region Binders
    public AccountClient Client
    {
        set => DataContext = new LogsViewmodel(value);
    }
    #endregion

    #region Bindings
    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (LogsViewmodel?)value;
    }

    public LogsViewmodel ViewModel
    {
        get => (LogsViewmodel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
    #endregion
}
