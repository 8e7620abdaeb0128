/*
 * Card view bound to a FinanceCardModel resolved from App. It is exposed to ReactiveUI through
 * IViewFor and to callers through Refresh and CampaignId, both of which forward to the model. It
 * also logs unhandled exceptions raised on its dispatcher.
 */
using System.Windows;
using System.Windows.Threading;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using LiveChartsCore.SkiaSharpView.WPF;
using ReactiveUI;

namespace galneTra.UI.Desktop.Platform.Finances;

public partial class FinanceCard : IViewFor<FinanceCardModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty = 
        DependencyProperty.Register(nameof(ViewModel), 
            typeof(FinanceCardModel), typeof(FinanceCard), new PropertyMetadata(null));
    
    public FinanceCard()
    {
        InitializeComponent();
        WpfLogger.TrackPageView<FinanceCard>(this);
        // Subscribed before the next line so that assigning DataContext also fills ViewModel; a
        // DataContext of any other type sets ViewModel to null.
        DataContextChanged += (_, _) => ViewModel = DataContext as FinanceCardModel;
        DataContext = App.Get<FinanceCardModel>();
        // Every exception on this dispatcher is logged once and left unhandled, not just ones
        // from this card.
        Dispatcher.UnhandledException -= OnDispatcherUnhandledException;
        Dispatcher.UnhandledException += OnDispatcherUnhandledException;
    }

    private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        WpfLogger.Log(e.Exception);
    }

    public Id CampaignId
    {
        // Both accessors need a non-null ViewModel, unlike Refresh, which does nothing when it is
        // null.
        get => ViewModel.CampaignId;
        set => ViewModel.CampaignId = value;
    }
    
    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // The cast throws if ReactiveUI assigns anything other than a FinanceCardModel or null.
        set => ViewModel = (FinanceCardModel)value;
    }
    
    /// <summary>
    /// Backed by ViewModelProperty, so bindings and styles can set it as well as code.
    /// </summary>
    public FinanceCardModel ViewModel
    {
        get => (FinanceCardModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
