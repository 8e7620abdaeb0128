/*
 * Hosts a finance chart whose state lives in a FinanceChartModel created in the constructor.
 * SchoolId and Span pass straight through to that model, and Refresh asks it to reload.
 */
using ReactiveUI;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.ViewModels;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Views.Charts;

public partial class FinanceChart : UserControl, IViewFor<FinanceChartModel>, IRefresh
{
    /// <summary>
    /// Holds the view model so that ReactiveUI's IViewFor binding and WPF bindings read the same
    /// value.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register( nameof(ViewModel), typeof(FinanceChartModel), typeof(FinanceChart) );


    public FinanceChart()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        // The handler is attached before DataContext is set on the next line, so that first
        // assignment already fills ViewModel. In the other order, ViewModel would stay null.
        DataContextChanged += (_, _) => ViewModel = DataContext as FinanceChartModel;
        DataContext = new FinanceChartModel(App.Get<galneTra.App.Sdk.Finances.FinanceClient>(), App.Get<galneTra.App.Sdk.Schools.SchoolClient>());
    }


    /// <summary>
    /// Both accessors dereference ViewModel with !, so they need DataContext to still hold a
    /// FinanceChartModel.
    /// </summary>
    public Id           SchoolId { get => ViewModel!.SchoolId; set => ViewModel!.SchoolId = value; }
    public TimeInterval Span     { get => ViewModel!.Span;     set => ViewModel!.Span = value; }


    /// <summary>
    /// Does nothing while ViewModel is null.
    /// </summary>
    public void Refresh() => ViewModel?.Refresh();


    #region ReactiveUser
    object?         IViewFor.ViewModel { get => ViewModel; set => ViewModel = (FinanceChartModel?)value; }
    public FinanceChartModel? ViewModel  { get => (FinanceChartModel?)GetValue( ViewModelProperty ); set => SetValue( ViewModelProperty, value ); }
    #endregion
}
