/*
 * A WPF control that creates its own FinanceChartModel from the app's finance and school clients,
 * passes organization and span through to it, and forwards refresh requests.
 */
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Schools;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
using System.Windows;

using System.Windows.Controls;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance;

public partial class FinanceChart : UserControl, IViewFor<FinanceChartModel>, IRefresh
{
    public FinanceChart()
    {
        // The handler is attached before DataContext is assigned, so the new model also becomes
        // ViewModel; any later non-FinanceChartModel DataContext sets ViewModel to null.
        InitializeComponent(); WpfLogger.TrackPageView<FinanceChart>(this); DataContextChanged += (_, _) => ViewModel = DataContext as FinanceChartModel; DataContext = new FinanceChartModel(App.Get<FinanceClient>(), App.Get<SchoolClient>());
    }
    public Id OrganizationId
    {
        // Reading or writing throws if ViewModel is null.
        get => ViewModel.OrganizationId;
        set => ViewModel.OrganizationId = value;
    }
    public TimeInterval Span
    {
        get => ViewModel.Span;
        set => ViewModel.Span = value;
    }
    /// <summary>
    /// Does nothing when ViewModel is null.
    /// </summary>
    public void Refresh() => ((ReactiveModelView)ViewModel)?.Refresh();
    /// <summary>
    /// A value that is not a FinanceChartModel throws on the cast.
    /// </summary>
    object? IViewFor.ViewModel { get => ViewModel; set => ViewModel = (FinanceChartModel)value!; }
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(FinanceChartModel), typeof(FinanceChart));

    public FinanceChartModel ViewModel
    {
        // Stored in the dependency property, so bindings can target it.
        get => (FinanceChartModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
