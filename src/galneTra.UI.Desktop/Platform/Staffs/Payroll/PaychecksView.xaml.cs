/*
 * Code-behind listing one staff member's paychecks. The ViewModel dependency property is kept
 * equal to DataContext, and StaffId is forwarded to it. Paychecks are added through the
 * AddPaycheck form and deleted through PaycheckClient; either action then calls Refresh. Each time
 * the row context menu opens, its first three items are shown or hidden according to the row's
 * paid state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using ReactiveUI;
using PaychecksViewModel = galneTra.UI.Desktop.Shared.ViewModels.PaychecksViewModel;

namespace galneTra.UI.Desktop.Platform.Staffs.Payroll;

public partial class PaychecksView : UserControl, IViewFor<PaychecksViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(PaychecksViewModel), typeof(PaychecksView), new PropertyMetadata(null));

    public PaychecksView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);

        // The handler is attached before DataContext is set at 205, so that assignment also fills
        // ViewModel. In the other order ViewModel would stay null.
        DataContextChanged += (_, _) => ViewModel = DataContext as PaychecksViewModel;
        DataContext = new PaychecksViewModel();
        // The state control's left action opens the same form as Add_OnClick and refreshes once it
        // closes.
        _state.OnLeftClick += async () =>
        {
            await App.ShowForm(new AddPaycheck(StaffId), _ => Refresh());
        };
    }

    /// <summary>
    /// StaffId is read from and written to ViewModel, which must already be set, as the constructor
    /// ensures.
    /// </summary>
    public Id StaffId
    {
        get => ViewModel.StaffId;
        set => ViewModel.StaffId = value;
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // A value that is not a PaychecksViewModel fails the cast rather than being ignored.
        set => ViewModel = (PaychecksViewModel?)value;
    }

    public PaychecksViewModel? ViewModel
    {
        get => (PaychecksViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    private void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // Walks from the clicked item to its ContextMenu and then to the Grid row it opened on.
        // That row's DataContext holds the paycheck.
        var row = (Grid)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget!;
        if (row.DataContext is not PaycheckModel record)
            return;

        var message = R.PaychecksView_Are_you_sure_to_delete_ + record.Name + " " + R._QuestionMarq;
        App.Ask(message, null, Lang.Delete.ToUpper(), async () =>
        {
            try
            {
                await App.Get<PaycheckClient>().DeleteByIdAsync(record.Id);
                // The list reloads only after a successful delete; errors are shown instead.
                Refresh();
            }
            catch (Exception e)
            {
                await App.ShowError(e);
            }
        });
    }

    private async void Add_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm(new AddPaycheck(StaffId), _ => Refresh());
    }

    private void PayContext_OnOpened(object sender, RoutedEventArgs e)
    {
        // The value is null when the menu opens outside a Grid row or on a row without a
        // PaycheckModel.
        var wrapper = (((ContextMenu)sender).PlacementTarget as Grid)?.DataContext as PaycheckModel;

        if (wrapper is null)
        {
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(0)).Visibility = Visibility.Collapsed;
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(1)).Visibility = Visibility.Collapsed;
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(2)).Visibility = Visibility.Collapsed;
            // With no paycheck, all three items are hidden and the event is marked handled.
            e.Handled = true;
            return;
        }

        ((MenuItem)((ContextMenu)sender).Items.GetItemAt(0)).Visibility = Visibility.Visible;
        ((MenuItem)((ContextMenu)sender).Items.GetItemAt(1)).Visibility = Visibility.Visible;
        ((MenuItem)((ContextMenu)sender).Items.GetItemAt(2)).Visibility = Visibility.Visible;
        // The items were reset to visible above so that no row inherits hidden items from an
        // earlier opening. A paid paycheck then hides item 0 and an unpaid one hides item 1; item
        // 2 stays visible for every row.
        if (wrapper.IsPaid)
        {
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(0)).Visibility = Visibility.Collapsed;
        }
        else
        {
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(1)).Visibility = Visibility.Collapsed;
        }
    }

    public void Refresh()
    {
        // Does nothing while no view model is set.
        ViewModel?.Refresh();
    }
}
