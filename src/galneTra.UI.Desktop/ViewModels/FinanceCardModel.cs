/*
 * Loads a fee campaign's collection progress and turns it into display values for a card: a
 * percentage string, the paid and due amounts, and a two-slice doughnut chart. CampaignId gates
 * Command, which asks InvoiceItemClient for the campaign's advancement. Each result goes through
 * the subscription in the constructor, which rewrites the text properties and rebuilds PieChart.
 * Refresh re-runs the same command on demand. The slice names are read from TotalPaidString and
 * TotalDueString, so those must be set before a result arrives.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData;
using LiveChartsCore;
using LiveChartsCore.Drawing;
using LiveChartsCore.Kernel;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Utilities.Wpf;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finances.Shared;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;
using SkiaSharp;

namespace galneTra.UI.Desktop.ViewModels;

public sealed class FinanceCardModel : ReactiveModelView<AdvancementModel>
{
    private string _advancement = null!;
    private Id _campaignId;

    private ObservableCollection<ISeries> _installsChart = null!;
    private List<string> _installsDates = null!;
    private ObservableCollection<ISeries> _pieChart = null!;

    private string _totalDue = null!;
    private string _totalPaid = null!;

    /// <summary>
    /// Wraps Command in a combined command and subscribes to it, because Execute does no work until
    /// something subscribes. The result still reaches the card through the constructor's
    /// subscription.
    /// </summary>
    protected internal override void Refresh()
        => ReactiveCommand
        .CreateCombined([Command])
        .Execute()
        .Subscribe();

    public FinanceCardModel()
    {
        Command = Of(async _ =>
        {
            // The client is resolved on each run, and the campaign is read from the field at that
            // moment, so the current CampaignId is the one fetched.
            var invoiceItemClient = App.GetOrDefault<InvoiceItemClient>();
            return await invoiceItemClient
                .AdvancementByCampaign(_campaignId);
        },
        this.WhenAnyValue(x => x.CampaignId)
            .Select(e =>
            {
                // A default CampaignId means no campaign is chosen. The command is disabled, and
                // as a side effect of this check the card's UxState goes back to Default.
                if (e == default)
                {
                    UxState = UxState.Default;
                    return false;
                }

                return true;
            }));


        Command.Subscribe(model =>
        {
            try
            {
                // The P2 format multiplies by 100 itself, so the 0–100 Percentage is scaled down
                // first: 45.5 becomes 0.455 and shows as 45.50 %.
                Advancement =
                    (model.Percentage / 100)
                    .ToString("P2");

                // A null Paid or UnPaid leaves the matching text null instead of throwing.
                TotalPaid = model.Paid?.ToString();
                TotalDue = model.UnPaid?.ToString();

                // The chart is emptied first so that each result replaces the previous slices
                // instead of adding to them.
                PieChart.Clear();

                // Set ChartValues for Doughnut Chart
                PieChart.Add(new PieSeries<MoneyModel>(false, false)
                {
                    Name = this.TotalPaidString,
                    Values =
                    [
                        model.Paid
                    ],
                    Fill = new SolidColorPaint(
                        SKColors.Green),
                    Pushout = 5,
                    InnerRadius = 5,
                    TooltipLabelFormatter = point =>
                        string.Format(
                            Lang.Paid__0_C2_,
                            point.Model?.Value),
                    DataLabelsFormatter =
                        point => point.Model?.FormattedValue,
                    Mapping = (f, point) =>
                    {
                        // Each point takes its entity's index and the amount cast to double. That
                        // value sets the slice's share of the doughnut.
                        point.Coordinate =
                            new Coordinate(
                                point.Context.Entity.MetaData!.EntityIndex,
                                (double)f.Value);
                    }
                });

                // The due slice mirrors the paid one in red but has no Pushout, so only the paid
                // slice stands out from the ring.
                PieChart.Add(new PieSeries<MoneyModel>(
                    false,
                    false)
                {
                    Name = this.TotalDueString,
                    Values =
                    [
                        model.UnPaid
                    ],
                    Fill = new SolidColorPaint(
                        SKColors.Red),
                    InnerRadius = 5,
                    TooltipLabelFormatter =
                        point => string.Format(
                            Lang.Due__0_C2_,
                            point.Model),
                    DataLabelsFormatter =
                        point => point.Model?.FormattedValue,
                    Mapping = (f, point) =>
                    {
                        point.Coordinate =
                            new Coordinate(
                                point.Context.Entity.MetaData!.EntityIndex,
                                (double)f.Value);
                    }
                });
            }
            catch (Exception e)
            {
                // Anything thrown while building the display values is logged here and does not
                // escape this subscriber.
                Loggy.Log(e);
            }
        });
    }

    /// <summary>
    /// Changing it only re-evaluates the can-execute check. Refresh is what runs the fetch.
    /// </summary>
    public Id CampaignId
    {
        get => this._campaignId;
        set => this
            .RaiseAndSetIfChanged(
                ref this._campaignId,
                value);
    }

    public string TotalPaid
    {
        get => this._totalPaid;
        set => this
            .RaiseAndSetIfChanged(
                ref this._totalPaid,
                value);
    }

    public string TotalDue
    {
        get => this._totalDue;
        set => this
            .RaiseAndSetIfChanged(
                ref this._totalDue,
                value);
    }

    public string Advancement
    {
        get => this._advancement;
        set => this
            .RaiseAndSetIfChanged(
                ref this._advancement,
                value);
    }

    public List<string> InstallsDates
    {
        get => this._installsDates;
        set => this
            .RaiseAndSetIfChanged(
                ref this._installsDates,
                value);
    }

    public ObservableCollection<ISeries> PieChart
    {
        get => this._pieChart;
        set => this
            .RaiseAndSetIfChanged(
                ref this._pieChart,
                value);
    }

    public ObservableCollection<ISeries> InstallsChart
    {
        get => this._installsChart;
        set => this
            .RaiseAndSetIfChanged(
                ref this._installsChart,
                value);
    }

    public ObservableCollection<Axis> XAxes { get; set; } = null!;
    public ObservableCollection<Axis> YAxes { get; set; } = null!;

    public ReactiveCommand<Unit, IAsyncEnumerable<
        KeyValuePair<DateTimeOffset, decimal>>> RefreshCharts
    {
        get;
    } = null!;


    /// <summary>
    /// Read as the paid slice's name when the chart is rebuilt, so a later change shows only after
    /// the next result.
    /// </summary>
    public string TotalPaidString
    {
        get;
        set;
    }

    public string TotalDueString
    {
        get;
        set;
    }

    public string AdvancementString
    {
        get;
        set;
    }
}
