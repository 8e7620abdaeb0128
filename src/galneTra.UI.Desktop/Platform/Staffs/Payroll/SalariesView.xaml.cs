/*
 * Code-behind listing one staff member's salaries. Items and UxState are bound one way from a
 * SalariesViewModel, which is built with a SalaryClient and kept equal to DataContext. The view
 * adds salaries through AddSalary when a staff id is set and deletes them from a row menu through
 * SalaryClient. It also reloads on double-click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using ReactiveUI;

namespace galneTra.UI.Desktop.Platform.Staffs.Payroll;

public partial class SalariesView : UserControl, IViewFor<SalariesViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(SalariesViewModel), typeof(SalariesView), new PropertyMetadata(null));

    public SalariesView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);

        // The handler and both bindings are set up before DataContext at 321. That assignment then
        // sets ViewModel, which the bindings pick up.
        DataContextChanged += (_, _) => ViewModel = DataContext as SalariesViewModel;
        this.OneWayBind(ViewModel, x => x.Items, x => x._items_control.ItemsSource);
        this.OneWayBind(ViewModel, x => x.UxState, x => x._state.UxState);
        DataContext = new SalariesViewModel(App.GetOrDefault<SalaryClient>());
    }

    public Id StaffId
    {
        // StaffId is forwarded to ViewModel, which must not be null.
        get => ViewModel.StaffId;
        set => ViewModel.StaffId = value;
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (SalariesViewModel?)value;
    }

    public SalariesViewModel? ViewModel
    {
        get => (SalariesViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    private void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // Salary rows are Border elements, so the menu's PlacementTarget is cast to Border.
        var row = (Border)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget!;
        if (row.DataContext is not SalaryModel salary) return;
        App.Ask(string.Format(R.Are_you_are_sure_to_remove__0___, salary.Name), null, Lang.Delete.ToUpper(), async () =>
        {
            try
            {
                await App.Get<SalaryClient>().DeleteByIdAsync(salary.Id);
                // The list reloads only when the delete succeeds.
                Refresh();
            }
            catch (Exception e)
            {
                await App.ShowError(e);
            }
        });
    }

    private async void AddSalary_OnClick(object sender, RoutedEventArgs a)
    {
        // Without a staff id, the form is not opened and an error is shown instead.
        if (StaffId == Id.Empty)
        {
            await App.ShowError(R.AddSalary_Staff_not_found);
            return;
        }

        await App.ShowForm(new AddSalary(StaffId), _ => Refresh());
    }

    /// <summary>
    /// A double-click anywhere on the items control reloads the list.
    /// </summary>
    private void _ITEMS_CONTROL_OnMouseDoubleClick(object sender, MouseButtonEventArgs e) => Refresh();

    public void Refresh()
    {
        ViewModel?.Refresh();
    }
}
