/*
 * Shows a campaign's expected and collected revenue per month as two column series. Setting
 * CampaignId feeds a reactive pipeline that waits for the value to settle, skips repeats, switches
 * to the UI thread and calls Refresh unless the id is empty. Refresh streams monthly totals from
 * PaymentClient, rebuilds the X axis labels and both series in place, and reports progress and
 * outcome through UxState.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Finances;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using ReactiveUI;
using SkiaSharp;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance
{
    [ObservableObject]
    public partial class MonthlyRevenueChart : UserControl, galneTra.Platform.Standard.Models.Definition.Shared.IRefresh
    {
        public DrawnLabelVisual Title { get; set; }
        /// <summary>
        /// Assigning this property is what triggers a reload, through the pipeline set up in
        /// ObserveCampaignId.
        /// </summary>
        [ObservableProperty] private Id _campaignId;

        public MonthlyRevenueChart()
        {
            InitializeComponent();
            ObserveCampaignId();
        }

        private void ObserveCampaignId()
        {
            // Throttle emits only after the id has stayed unchanged for 500 ms, so assigning A and
            // then B within 200 ms loads only B. DistinctUntilChanged then drops a settled value
            // equal to the previous one.
            this.WhenAnyValue(e => e.CampaignId)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Where(e =>
                {
                    // An empty id stops the load and leaves the current series and axes as they
                    // are, but clears the initial Busy state.
                    if (e.IsEmpty)
                    {
                        UxState = UxState.Normal;
                    }
                    
                    return !e.IsEmpty;
                })
                .Subscribe(_ => Refresh());
        }

        [ObservableProperty] private ObservableCollection<ISeries> _series = new();
        /// <summary>
        /// Starts as Busy so the control shows loading until the first id settles.
        /// </summary>
        [ObservableProperty] private UxState _uxState = UxState.Busy;
        [ObservableProperty] private ObservableCollection<Axis> _xAxes;
        [ObservableProperty] private ObservableCollection<Axis> _yAxes;
 
        /// <summary>
        /// async void returns nothing a caller can await, so every failure is caught inside and
        /// turned into the Failed state.
        /// </summary>
        public async void Refresh()
        {
            try
            {
                UxState = UxState.Busy;

                var labels = new List<string>();
                var collected = new List<double>();
                var expected = new List<double>();

                // Each item is one month: Key is its label, Value the collected amount and Total
                // the expected amount. Appending all three together keeps the lists aligned by
                // index.
                await foreach (var total in App.Get<PaymentClient>().MonthlyExpectedCollected(e =>
                               {
                                   e.CampaignId = CampaignId;
                               }))
                {
                    labels.Add(total.Key);
                    collected.Add((double)total.Value);
                    expected.Add((double)total.Total);
                }

                // Series holds its collection from construction, so it is cleared and refilled in place.
                lock (Series)
                {
                    Series.Clear();

                    if (labels.Count > 0)
                    {
                        // The axis is replaced only when data arrived; an empty result keeps the
                        // previous labels.
                        XAxes = new ObservableCollection<Axis>
                        {
                            new()
                            {
                                Labels = labels.ToArray(),
                                TextSize = 8,
                                LabelsRotation = -30
                            }
                        };
     
                        Series.Add(new ColumnSeries<double>()
                        {
                            Name = R.Expected,
                            Values = expected.ToArray(),
                            Fill = new SolidColorPaint(SKColors.Red)
                        });
                        Series.Add(new ColumnSeries<double>()
                        {
                            Name = R.Collected,
                            Values = collected.ToArray(),
                            Fill = new SolidColorPaint(SKColors.Green)
                        });
                    }
                }

                // No months returned means AllItemsHaveBeenLoaded rather than Normal.
                UxState = Series.Count > 0 ? UxState.Normal : UxState.AllItemsHaveBeenLoaded;
            }
            catch (Exception e)
            {
                UxState = UxState.Failed;
                WpfLogger.Log(e);
            }
        }
    }
}
