/*
 * Shows a campaign's finance alert counts as one orange column chart with three bars. Each settled
 * change of CampaignId triggers Refresh on the UI thread, which fetches the counts from
 * FinanceClient and replaces the chart's series. UxState tracks the load: Loading while fetching,
 * Default after success or for an empty id, and Error on failure.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Finances;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using ReactiveUI;
using SkiaSharp;
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance;

/// <summary>
/// Operational finance alerts for a campaign.
/// </summary>
[ObservableObject]
public partial class OperationalAlerts : UserControl, IRefresh
{
    [ObservableProperty]
    public partial Id CampaignId { get; set; }

    public DrawnLabelVisual? Title { get; set; }

    [ObservableProperty]
    public partial ObservableCollection<ISeries> Series { get; set; }

    [ObservableProperty]
    public partial UxState UxState { get; set; }

    [ObservableProperty]
    public partial ObservableCollection<Axis> XAxes { get; set; }

    [ObservableProperty]
    public partial ObservableCollection<Axis> YAxes { get; set; }

    /// <summary>
    /// Exceptions are caught here because nothing can await an async void call.
    /// </summary>
    public async void Refresh()
    {
        try
        {
            UxState = UxState.Loading;
            OperationalAlertsModel operationalAlertsModel = await App.Get<FinanceClient>().OperationalAlerts(
                _ => { _.CampaignId = CampaignId; });
            // Clearing before adding leaves exactly one series after each successful load.
            lock (Series)
            {
                Series.Clear();
                // The bar order follows the array: index 0 is PaymentsDue, 1 is SevereDebt, 2 is
                // UnpaidStudents.
                Series.Add(new ColumnSeries<int>
                {
                    Values = new int[]
                    {
                        operationalAlertsModel.PaymentsDue,
                        operationalAlertsModel.SevereDebt,
                        operationalAlertsModel.UnpaidStudents
                    },
                    Fill = new SolidColorPaint(SKColors.Orange),
                    DataLabelsPaint = new SolidColorPaint(SKColors.Black),
                    DataLabelsSize = 12,
                    DataLabelsPosition = DataLabelsPosition.Right,
                    DataLabelsFormatter = point => point.Model!.ToString()!
                });
            }

            UxState = UxState.Default;
        }
        catch (Exception ex)
        {
            // If the fetch fails, the previous series is left as it was and only the state
            // changes.
            UxState = UxState.Error;
            ex.Log();
        }
    }

    public OperationalAlerts()
    {
        // This must be set before the subscription can call Refresh, because Refresh locks on
        // Series.
        Series = new ObservableCollection<ISeries>();
        InitializeComponent();

        // Only an id that stays unchanged for 500 ms passes, and it is dropped if it equals the
        // last one passed. For example, A then B 200 ms later triggers one fetch for B.
        this.WhenAnyValue(e => e.CampaignId)
            .Throttle(TimeSpan.FromMilliseconds(500))
            .DistinctUntilChanged()
            .ObserveOn(RxApp.MainThreadScheduler)
            .Where(e => 
            {
                // An empty id skips the fetch but still resets the state, so the control does not
                // stay in Loading or Error.
                if (e.IsEmpty)
                    UxState = UxState.Default;
                return !e.IsEmpty;
            })
            .Subscribe(e => Refresh());
    }
}
