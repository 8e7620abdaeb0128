/*
 * Displays a campaign's debt aging as a three-column chart. When CampaignId settles on a new
 * non-empty value, the subscription calls Refresh, which fetches the aging totals and rebuilds
 * Series while UxState moves through loading, content or error.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Shared;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.Painting.Effects;
using LiveChartsCore.SkiaSharpView.VisualElements;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using SkiaSharp;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance;

[ObservableObject]
public partial class DebtAgingChart : UserControl, IRefresh
{
    public DrawnLabelVisual Title { get; set; }

    /// <summary>
    /// Sets Loading first; each outcome ends in Content or Error, and failures are logged rather
    /// than thrown.
    /// </summary>
    public async void Refresh()
    {
        try
        {
            UxState = UxState.Loading;
            var model = await App.Get<FinanceClient>().DebtAging(e => e.CampaignId = CampaignId);
            // Refills the collection under a lock on it, replacing any earlier series with one.
            lock (Series)
            {
                Series.Clear();
                // Columns follow bucket order 0-30, 30-60, 60+; the formatter blanks zero labels,
                // so counts 5, 0, 2 show 5, nothing, 2.
                Series.Add(new ColumnSeries<int>
                {
                    Values = new[] { model.Bucket0To30, model.Bucket30To60, model.Bucket60Plus },
                    Fill = new SolidColorPaint(SKColors.OrangeRed),
                    Stroke = null,
                    DataLabelsPaint = new SolidColorPaint(SKColors.Black),
                    DataLabelsSize = 11,
                    DataLabelsPosition = DataLabelsPosition.Left,
                    DataLabelsFormatter = (point) => point.Model > 0 ? point.Model.ToString() : string.Empty
                });
            }

            UxState = UxState.Content;
        }
        catch (Exception e)
        {
            UxState = UxState.Error;
            WpfLogger.Log(e);
        }
    }

    [ObservableProperty] private Id _campaignId;
    
    [ObservableProperty] private ObservableCollection<ISeries> _series;
    
    [ObservableProperty] private UxState _uxState;
    
    [ObservableProperty] private ObservableCollection<Axis> _xAxes;
    
    [ObservableProperty] private ObservableCollection<Axis> _yAxes;

    /// <summary>
    /// Throttle passes CampaignId only after it has stayed unchanged for 500 ms, and
    /// DistinctUntilChanged drops a value equal to the last one passed.
    /// </summary>
    private void SubscribeToCampaignChanges() =>
        this.WhenAnyValue(e => e.CampaignId)
            .Throttle(TimeSpan.FromMilliseconds(500))
            .DistinctUntilChanged()
            .Where(e =>
            {
                // An empty id skips loading and shows content with whatever series the chart
                // already holds.
                if (e.IsEmpty)
                    UxState = UxState.Content;
                return !e.IsEmpty;
            })
            .Subscribe(_ => Refresh());
}
