/*
 * Shows a campaign's finance figures as a pie chart, backed by a FinanceCardModel taken from
 * App.Get. The model is held in a dependency property, and the DataContext handler fills it.
 * CampaignId and Refresh pass through to that model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Telemetry;
using ReactiveUI;
using SkiaSharp;

namespace galneTra.UI.Desktop.Views.Finances;

public partial class FinanceCard : UserControl, IViewFor<FinanceCardModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel),
        typeof(FinanceCardModel),
        typeof(FinanceCard),
        new PropertyMetadata(null));

    public FinanceCard()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        // Added before the DataContext assignment below, so that assignment fills ViewModel; a
        // DataContext of another type sets it to null.
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as FinanceCardModel;
        };

        DataContext = App.Get<FinanceCardModel>();
        // Dispatcher belongs to the UI thread, so all of that thread's unhandled exceptions are
        // logged once and left unhandled, whatever number of cards there are.
        Dispatcher.UnhandledException -= OnDispatcherUnhandledException;
        Dispatcher.UnhandledException += OnDispatcherUnhandledException;
    }

    private static void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
        e.Exception.Log();
    }

    public Id CampaignId
    {
        // Unlike Refresh, this does not check for null and throws NullReferenceException when no
        // model is set.
        get => ViewModel.CampaignId;
        set => ViewModel.CampaignId = value;
    }


    public void Refresh()
    {
        if (ViewModel is null) return;
        ViewModel.Refresh();
    }

    object IViewFor.ViewModel
    {
        get => ViewModel!;
        // The cast accepts null but throws InvalidCastException for any other type.
        set => ViewModel = (FinanceCardModel)value;
    }

    public FinanceCardModel ViewModel
    {
        get => (FinanceCardModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
