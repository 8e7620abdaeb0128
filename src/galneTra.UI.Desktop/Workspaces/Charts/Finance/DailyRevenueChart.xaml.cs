/*
 * Shows a column chart of the current workspace's daily recurring revenue over the last 30 days.
 * Refresh streams name and value pairs from the payment client and collects them into label and
 * value lists. It then replaces the x-axis and the single column series, and moves UxState through
 * Loading to Idle, Empty or Error. A private method watches CampaignId and calls Refresh for each
 * settled, non-empty id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels;
using galneTra.App.Sdk.Finances;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using LiveChartsCore;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using ReactiveUI;
using SkiaSharp;
using Identifier = galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance
{
    [ObservableObject]
    public partial class DailyRevenueChart : UserControl, IRefresh
    {
        public DrawnLabelVisual Title { get; set; }

        [ObservableProperty]
        private Identifier.Id _campaignId;

        [ObservableProperty]
        public partial ObservableCollection<ISeries> Series { get; set; }

        [ObservableProperty]
        private UxState _uxState;

        [ObservableProperty]
        public partial ObservableCollection<Axis> XAxes { get; set; }

        [ObservableProperty]
        public partial ObservableCollection<Axis> YAxes { get; set; }

        /// <summary>
        /// Returns void, so callers cannot await it; any exception in the body is caught below and
        /// shown as the Error state instead of escaping.
        /// </summary>
        public async void Refresh()
        {
            try
            {
                UxState = UxState.Loading;

                var labels = new List<string>();
                var values = new List<double>();
                // Computed once before the call, so the lower bound is fixed at the moment Refresh
                // started.
                var startDate = DateTimeOffset.UtcNow.AddDays(-30);

                // The three lambdas set the organization, start date and daily frequency. Each
                // streamed item adds one label and one value, so index i in both lists describes
                // the same day.
                await foreach (var value in App.Get<PaymentClient>().RecurringRevenue(e =>
                                   {
                                       e.OrganizationId = App.Settings.Workspace.Id;
                                   }, e =>
                                   {
                                       e.StartOn = startDate;
                                   }, e =>
                                   {
                                       e.Freq = TimeInterval.Daily;
                                   }))
                {
                    labels.Add(value.Name);
                    values.Add((double)value.Value);
                }

                // Series must already be assigned; a null collection makes lock throw, which ends
                // in the Error state.
                lock (Series)
                {
                    Series.Clear();

                    // With no data, Series stays cleared and XAxes keeps its previous labels.
                    if (labels.Count > 0)
                    {
                        XAxes = new ObservableCollection<Axis>
                        {
                            new()
                            {
                                Labels = labels,
                                TextSize = 8,
                                LabelsRotation = -45
                            }
                        };

                        // Labels are hidden for zero or negative values. For example, 1234.6 shows
                        // as "1,235" under an en-US culture, while 0 shows nothing.
                        Series.Add(new ColumnSeries<double>
                        {
                            Values = values,
                            Fill = new SolidColorPaint(SKColors.MediumSeaGreen),
                            Stroke = null,
                            DataLabelsPaint = new SolidColorPaint(SKColors.Black),
                            DataLabelsSize = 9,
                            DataLabelsPosition = DataLabelsPosition.Right,
                            DataLabelsFormatter = point => !(point.Model > 0) ? string.Empty : point.Model.ToString("N0")
                        });
                    }
                }

                // Series holds one series after data arrives and none otherwise, so this picks
                // Idle or Empty.
                UxState = Series.Count > 0 ? UxState.Idle : UxState.Empty;
            }
            catch (Exception ex)
            {
                UxState = UxState.Error;
                WpfLogger.Log(ex);
            }
        }

        private void bad()
        {
            // Waits for 500 ms without changes and drops repeated ids. An empty id sets Idle and
            // is filtered out, so only a new, non-empty id triggers Refresh.
            this.WhenAnyValue(e => e.CampaignId)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .Where(e =>
                {
                    if (e.IsEmpty)
                    {
                        UxState = UxState.Idle;
                    }

                    return !e.IsEmpty;
                })
                .Subscribe(_ =>
                {
                    Refresh();
                });
        }
    }
}
