/*
 * Shows one staff member's salary entries and lets the user add or delete them. The view model is
 * built with a SalaryClient and copied from DataContext into the ViewModel property. ReactiveUI
 * one-way bindings push its Items and UxState into the items control and the state control. Adding
 * and deleting both end in Refresh, and double-clicking the list reloads it too.
 */
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ReactiveUI;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Salaries;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.ViewModels;

namespace galneTra.UI.Desktop.Views.Staffs.Payroll;

public partial class SalariesView : UserControl, IViewFor<SalariesViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel),
        typeof(SalariesViewModel),
        typeof(SalariesView),
        new PropertyMetadata(null));

    public SalariesView()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as SalariesViewModel;
        };

        // ReactiveUI observes the view's ViewModel property, so these bindings take effect once
        // the DataContextChanged handler assigns the view model created below.
        this.OneWayBind(ViewModel, vm => vm.Items, v => v._items_control.ItemsSource);
        this.OneWayBind(ViewModel, vm => vm.UxState, v => v._state.UxState);

        DataContext = new SalariesViewModel(App.GetOrDefault<SalaryClient>());
    }

    /// <summary>
    /// Requires a non-null ViewModel, which holds while DataContext stays a SalariesViewModel.
    /// </summary>
    public Id StaffId
    {
        get => ViewModel.StaffId;
        set => ViewModel.StaffId = value;
    }

    private void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this, nameof(Delete_OnClick));
        // The Border from the item template is the menu's placement target, and its DataContext is
        // the SalaryModel to remove.
        var item = ((((MenuItem)sender).Parent as ContextMenu)!.PlacementTarget as Border)!.DataContext;
        if (item is not SalaryModel salary)
        {
            return;
        }

        // Removal happens only after confirmation. Errors are shown, and the list then stays as it
        // was.
        App.Ask(
            string.Format(Lang.Are_you_are_sure_to_remove__0___, salary.Name),
            null,
            Lang.Delete.ToUpper(), async void () =>
            {
                try
                {
                    await App.Get<SalaryClient>().DeleteByIdAsync(salary.Id);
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
        // Without a staff id the form is never opened; an error message is shown instead.
        if (StaffId == Id.Empty)
        {
            await App.ShowError(Lang.AddSalary_Staff_not_found);
            return;
        }

        await App.ShowForm(new AddSalary(StaffId), _ =>
        {
            Refresh();
        });
    }

    /// <summary>
    /// Double-click reloads the list rather than opening an entry.
    /// </summary>
    private void _ITEMS_CONTROL_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        Refresh();
    }

    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (SalariesViewModel)value;
    }

    public SalariesViewModel ViewModel
    {
        get => (SalariesViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
