/*
 * Loads one fee campaign's payment totals and turns them into bindable text and a two-slice pie
 * chart. The command calls the invoice-item REST client with the current campaign id. It can run
 * only while that id is not the default value, and a default id also puts the screen in its error
 * state. Each result rewrites the four text properties, then refills the pie collection with a
 * green paid slice and a red unpaid slice. Request errors go to the UI state on the main thread,
 * while errors in building the display are only logged.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Enums.Charts;
using galneTra.Platform.Models.Enums.Shared;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Models.Validators.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.Shared;
using galneTra.Platform.WPF.Shared.Events;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.Views.Charts;
using LiveChartsCore;
using LiveChartsCore.Drawing;
using LiveChartsCore.Kernel;
using LiveChartsCore.Painting.Effects;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using MaterialDesignThemes.Wpf;
using Refit;
using ReactiveUI;
using SkiaSharp;

namespace galneTra.UI.Desktop.Views.Finances;

public sealed class FinanceCardModel : ReactiveModelView<AdvancementModel>
{
    private string                                       _advancement;
    private Id                                           _campaignId;
    private ObservableCollection<ISeries>                _installsChart;
    private List<string>                                 _installsDates;
    private ObservableCollection<ISeries>                _pieChart = new();
    private string                                       _totalDue;
    private string                                       _totalPaid;
    private string                                       _totalUnPaid;

    /// <summary>
    /// Execute returns a cold observable, so the empty Subscribe is what actually sends the
    /// request; failures surface through ThrownExceptions rather than here.
    /// </summary>
    public override void Refresh() => Command.Execute().Subscribe();

    /// <summary>
    /// Changing the id re-runs the can-execute check below. The request reads the backing field
    /// when it runs, so the id current at execution time is the one sent.
    /// </summary>
    public Id CampaignId
    {
        get => _campaignId;
        set => this.RaiseAndSetIfChanged(ref _campaignId, value);
    }

    /// <summary>
    /// Set from the result's amount through its own ToString, so the shown format depends on that
    /// type; stays null when the server omits the amount.
    /// </summary>
    public string TotalDue
    {
        get => _totalDue;
        set => this.RaiseAndSetIfChanged(ref _totalDue, value);
    }

    public string TotalPaid
    {
        get => _totalPaid;
        set => this.RaiseAndSetIfChanged(ref _totalPaid, value);
    }

    public string TotalUnPaid
    {
        get => _totalUnPaid;
        set => this.RaiseAndSetIfChanged(ref _totalUnPaid, value);
    }

    public string Advancement
    {
        get => _advancement;
        set => this.RaiseAndSetIfChanged(ref _advancement, value);
    }

    public List<string> InstallsDates
    {
        get => _installsDates;
        set => this.RaiseAndSetIfChanged(ref _installsDates, value);
    }

    public ObservableCollection<ISeries> PieChart
    {
        get => _pieChart;
        set => this.RaiseAndSetIfChanged(ref _pieChart, value);
    }

    public ObservableCollection<ISeries> InstallsChart
    {
        get => _installsChart;
        set => this.RaiseAndSetIfChanged(ref _installsChart, value);
    }

    public ObservableCollection<Axis> XAxes { get; set; }

    public ObservableCollection<Axis> YAxes { get; set; }

    public ReactiveCommand<Unit, IAsyncEnumerable<KeyValuePair<DateTimeOffset, decimal>>> RefreshCharts { get; }

    /// <summary>
    /// Plain labels without change notification, read only while the pie series are built, so
    /// changing them takes effect at the next refresh.
    /// </summary>
    public string TotalDueString { get; set; }

    public string TotalPaidString { get; set; }

    public string TotalUnPaidString { get; set; }

    public string AdvancementString { get; set; }

    protected override void InitializeCommands()
    {
        // The Refit proxy is created once over the session's shared HTTP client and captured by
        // the command lambda.
        var invoiceItemClient = RestService.For<InvoiceItemClient>(Session.App.AppHttpClient);
        Command = ReactiveCommand.CreateFromTask(cancellationToken => invoiceItemClient.AdvancementByCampaign(_campaignId),
                                                 this.WhenAnyValue(e => e.CampaignId)
                                                     .Select(e =>
                                                             {
                                                                 // No campaign selected: the command is disabled and
                                                                 // the card shows its error state instead of empty
                                                                 // figures.
                                                                 if( e == default )
                                                                 {
                                                                     UxState = UxState.Exception;
                                                                     return false;
                                                                 }

                                                                 return true;
                                                             }));

        // Moves errors onto the main thread before they reach UxState, since that state is bound
        // to the UI.
        Command.ThrownExceptions.ObserveOnMainThread().Subscribe(UxState.CatchOutput);
        // The try/catch keeps exceptions from formatting or charting a result inside this handler;
        // properties already assigned before the failure keep their new values.
        Command.Subscribe(model =>
                          {
                              try
                              {
                                  // Percentage is on a 0–100 scale, while the P format multiplies
                                  // by 100 and appends the percent sign, so 45.5 becomes 0.455 and
                                  // is shown as 45.50 %.
                                  Advancement    = (model.Percentage / 100).ToString("P2");
                                  TotalDue       = model.Total    ?.ToString();
                                  TotalPaid      = model.Paid     ?.ToString();
                                  TotalUnPaid    = model.UnPaid   ?.ToString();

                                  // Clearing first leaves exactly two slices after each refresh;
                                  // without it, every refresh would append another pair.
                                  PieChart.Clear();
                                  PieChart.Add(new PieSeries<MoneyModel>
                                  {
                                      Name  = TotalPaidString,
                                      Values    = new[] { model.Paid },
                                      Fill      = new SolidColorPaint(SKColors.Green),
                                      Pushout   = 5,
                                      InnerRadius  = 5,
                                      DataLabelsFormatter = point => point.Model?.FormattedValue,
                                      Mapping = (item, point) =>
                                              {
                                                  // X is the point's index within its series, 0 for
                                                  // this single value, and Y is the amount. Each slice
                                                  // is sized by Y against the sum of both series, so
                                                  // paid 300 and unpaid 100 give 75 % and 25 %.
                                                  point.Coordinate = new((point.Context.Entity.MetaData?.EntityIndex ?? 0), (double)item.Value);
                                              },
                                      ToolTipLabelFormatter = point => string.Format(Lang.Paid__0_C2_, point.Model?.Value)
                                  });
                                  // The unpaid slice has no push-out, so only the paid slice
                                  // stands apart.
                                  PieChart.Add(new PieSeries<MoneyModel>
                                  {
                                      Name  = TotalUnPaidString,
                                      Values    = new[] { model.UnPaid },
                                      Fill      = new SolidColorPaint(SKColors.Red),
                                      InnerRadius  = 5,
                                      DataLabelsFormatter = point => point.Model?.FormattedValue,
                                      Mapping = (item, point) =>
                                              {
                                                  point.Coordinate = new((point.Context.Entity.MetaData?.EntityIndex ?? 0), (double)item.Value);
                                              },
                                      ToolTipLabelFormatter = point => string.Format(Lang.Due__0_C2_, point.Model)
                                  });
                              }
                              catch( Exception e )
                              {
                                  // Only logged: UxState stays unchanged, so a display failure
                                  // shows no error state.
                                  Loggy.Log(e);
                              }
                          });
    }
}
