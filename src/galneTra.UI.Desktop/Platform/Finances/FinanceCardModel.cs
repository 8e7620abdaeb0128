/*
 * Holds the text and chart state for a campaign's finance card. It asks the finance client for a
 * balance keyed by the current campaign and workspace, then turns a fetched BalanceModel into
 * formatted totals and a two-slice pie of paid and outstanding amounts. Bound properties raise
 * change notifications, while the axis and caption properties are plain auto-properties that
 * notify nothing when reassigned.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using ReactiveUI;
using SkiaSharp;

namespace galneTra.UI.Desktop.Platform.Finances;

public sealed class FinanceCardModel : ReactiveModelView<BalanceModel>
{
    private Id _campaignId;
    private string? _totalDue;
    private string? _totalPaid;
    private string? _totalUnPaid;
    private string? _advancement;
    private List<string>? _installsDates;
    /// <summary>
    /// Created up front, unlike the installments chart, because OnBalanceFetched clears and refills
    /// this collection in place instead of replacing it.
    /// </summary>
    private ObservableCollection<ISeries>? _campaignChart = new();
    private ObservableCollection<ISeries>? _installsChart;
    /// <summary>
    /// Runs the base Command once through a combined command; the returned subscription is not
    /// kept.
    /// </summary>
    public override void Refresh()
    {
        ReactiveCommand.CreateCombined<Unit, BalanceModel>([Command]).Execute().Subscribe();
    }
    public Id CampaignId
    {
        get => _campaignId;
        set => this.RaiseAndSetIfChanged(ref _campaignId, value);
    }
    public string? TotalDue
    {
        get => _totalDue;
        set => this.RaiseAndSetIfChanged(ref _totalDue, value);
    }
    public string? TotalPaid
    {
        get => _totalPaid;
        set => this.RaiseAndSetIfChanged(ref _totalPaid, value);
    }
    public string? TotalUnPaid
    {
        get => _totalUnPaid;
        set => this.RaiseAndSetIfChanged(ref _totalUnPaid, value);
    }
    public string? Advancement
    {
        get => _advancement;
        set => this.RaiseAndSetIfChanged(ref _advancement, value);
    }
    public List<string>? InstallsDates
    {
        get => _installsDates;
        set => this.RaiseAndSetIfChanged(ref _installsDates, value);
    }
    public ObservableCollection<ISeries>? PieChart
    {
        get => _campaignChart;
        set => this.RaiseAndSetIfChanged(ref _campaignChart, value);
    }
    public ObservableCollection<ISeries>? InstallsChart
    {
        get => _installsChart;
        set => this.RaiseAndSetIfChanged(ref _installsChart, value);
    }
    public ObservableCollection<Axis>? XAxes { get; set; }
    public ObservableCollection<Axis>? YAxes { get; set; }
    public ReactiveCommand<Unit, IAsyncEnumerable<KeyValuePair<DateTimeOffset, decimal>>> RefreshCharts { get; }
    /// <summary>
    /// These captions become the pie series names, so they must be assigned before a balance
    /// arrives, since each series reads them only when it is built.
    /// </summary>
    public string? TotalDueString { get; set; }
    public string? TotalPaidString { get; set; }
    public string? TotalUnPaidString { get; set; }
    public string? AdvancementString { get; set; }
    /// <summary>
    /// Reads _campaignId when invoked, so the latest CampaignId is sent along with the current
    /// workspace id as the organization.
    /// </summary>
    private Task<BalanceModel> FetchCampaign(CancellationToken cancellationToken)
    {
        return App.Get<FinanceClient>()
            .Balance(e =>
            {
                e.CampaignId = _campaignId;
                e.OrganizationId = App.Settings.Workspace.Id;
            });
    }
    /// <summary>
    /// Rejecting the default Id also sets UxState to Error, so checking with no campaign chosen
    /// changes the card's state as well as returning false.
    /// </summary>
    private bool CanCommand(Id targetId)
    {
        if (targetId != default)
            return true;
        UxState = UxState.Error;
        return false;
    }
    private void OnBalanceFetched(object? _, BalanceModel? model)
    {
        try
        {
            // Percentage is on a 0–100 scale and the P format multiplies by 100, so it is divided
            // first: 45 becomes 0.45 and prints as about 45.00 %, with spacing set by the culture.
            Advancement = (model.Percentage / 100m).ToString("P2");
            TotalDue = model?.Total?.ToString();
            TotalPaid = model?.Paid?.ToString();
            TotalUnPaid = model?.Balance?.ToString();
            // Clearing first keeps exactly two slices per fetch; if a later step throws, the
            // slices already added stay in place.
            PieChart!.Clear();
            // Each series holds a single MoneyModel, so the mapping puts it at index 0 with its
            // Value as the slice size, and only this paid slice is pushed out by 5.
            PieChart.Add(new PieSeries<MoneyModel>
            {
                Name = TotalPaidString,
                Values = [model.Paid!],
                Fill = new SolidColorPaint(SKColors.Green),                
                Pushout = 5,
                InnerRadius = 5,
                ToolTipLabelFormatter = point => string.Format(R.Paid__0_C2_, point.Model?.Value),                
                DataLabelsFormatter = point => point.Model?.FormattedValue!,
                Mapping = (item, index) => new Coordinate(index, (double)item.Value!),
            });
            // The outstanding slice is drawn from Balance and labelled with the unpaid caption.
            PieChart.Add(new PieSeries<MoneyModel>
            {
                Name = TotalUnPaidString,
                Values = [model.Balance!],
                Fill = new SolidColorPaint(SKColors.Red),
                InnerRadius = 5,
                ToolTipLabelFormatter = point => string.Format(R.Due__0_C2_, point.Model),
                DataLabelsFormatter = point => point.Model?.FormattedValue!,
                Mapping = (item, index) => new Coordinate(index, (double)item.Value!),
            });
        }
        catch (Exception e)
        {
            // Any failure while formatting or building the chart is logged here and goes no
            // further.
            WpfLogger.Log(e);
        }
    }

}
