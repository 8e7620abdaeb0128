/*
 * Shows a doughnut chart of collected versus still-owed revenue for one campaign in the current
 * workspace. Once the control is visible, it watches CampaignId and waits for the value to settle
 * before calling Refresh. Refresh asks the finance client for the balance, rebuilds the bound
 * Series and sets UxState, which drives the loading, content, no-data and error display.
 */
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Extensions;
using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using ReactiveUI;
using SkiaSharp;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance;

/// <summary>
/// Doughnut chart comparing collected vs expected (outstanding) revenue.
/// Bind CampaignId via XAML: &lt;finance:RevenueTrendsPie CampaignId="{Binding CampaignId}" /&gt;
/// Call Refresh() to reload data.
/// </summary>
[ObservableObject]
public partial class RevenueTrendsPie : UserControl, IRefresh
{
    [ObservableProperty]
    private Id _campaignId;

    [ObservableProperty]
    private ObservableCollection<ISeries> _series = [];

    [ObservableProperty]
    private UxState _uxState;

    public DrawnLabelVisual Title { get; set; } = ChartHelpers.MakeTitle(R.Revenue_trends);

    public RevenueTrendsPie()
    {
        InitializeComponent();
        // XAML bindings resolve against this control itself, so the generated Series and UxState
        // properties are bound directly.
        DataContext = this;

        this.WhenVisible(() =>
        {
            // A burst of id changes yields one load, 500 ms after the last change, and an id equal
            // to the previous one is dropped.
            this.WhenAnyValue(e => e.CampaignId)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .Where(e =>
                {
                    // An empty id triggers no load and switches straight to Content, leaving the
                    // current Series untouched.
                    if (e.IsEmpty)
                        UxState = UxState.Content;

                    return !e.IsEmpty;
                })
                .Subscribe(_ => Refresh());
        });
    }

    public async void Refresh()
    {
        try
        {
            UxState = UxState.Loading;

            var balance = await App.Get<FinanceClient>().Balance(filter =>
            {
                filter.OrganizationId = App.Settings.Workspace.Id;
                filter.CampaignId = CampaignId;
            });

            // A missing Paid or Total amount counts as zero.
            var paid = (double)(balance.Paid?.Value ?? 0m);
            var total = (double)(balance.Total?.Value ?? 0m);
            // An overpayment gives zero rather than a negative slice: with total 120 and paid 150,
            // expected is 0.
            var expected = Math.Max(total - paid, 0);

            lock (Series)
            {
                Series.Clear();

                Series.Add(new PieSeries<double>
                {
                    Name = R.Collected,
                    Values = [paid],
                    Fill = new SolidColorPaint(SKColors.Green),
                    InnerRadius = 50
                });

                // With total 100 and paid 40, a red slice of 60 is added. With total and paid both
                // 0, only the green slice remains.
                if (expected > 0 || (paid == 0 && total > 0))
                {
                    Series.Add(new PieSeries<double>
                    {
                        Name = R.Expected,
                        Values = [expected > 0 ? expected : total],
                        Fill = new SolidColorPaint(SKColors.Red),
                        InnerRadius = 50
                    });
                }
            }

            UxState = Series.Count > 0 ? UxState.Content : UxState.NoData;
        }
        catch (Exception ex)
        {
            // Any failure from the balance call or the chart rebuild is logged and shown as an
            // error state.
            UxState = UxState.Error;
            WpfLogger.Log(ex);
        }
    }
}
