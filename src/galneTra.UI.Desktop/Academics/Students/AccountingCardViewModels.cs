/*
 * Drives a student's accounting card. Whenever a non-empty student id is set, the RefreshCharts
 * command loads the paid, due and advancement figures from the invoice client and publishes them
 * as display strings. Each successful run then loads the student's payments from the payment
 * client and feeds them to a column chart, with dates as thinned X-axis labels. Changing the id
 * first clears the chart, and a failure replaces the figures with an error text and logs the
 * exception. Refresh re-sends the current id to run the whole cycle again.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Kernel;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using ReactiveUI;
using SkiaSharp;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Academics.Students
{
    public sealed class AccountingCardViewModels : ReactiveModelView
    {
        private Id _studentId;
        public Id StudentId
        {
            get => _studentId;
            set => this.RaiseAndSetIfChanged(ref _studentId, value);
        }

        private string? totalPaid;
            
        public string? TotalPaid
        {
            get => totalPaid;
            set => this.RaiseAndSetIfChanged(ref totalPaid, value);
        }
        private string? totalDue;

        public string? TotalDue
        {
            get => totalDue;
            set => this.RaiseAndSetIfChanged(ref totalDue, value);
        }

        private string? advancement;
        public string? Advancement
        {
            get => advancement;
            set => this.RaiseAndSetIfChanged(ref advancement, value);
        }

        private List<string>? installsDates;
        public List<string>? InstallsDates
        {
            get => installsDates;
            set => this.RaiseAndSetIfChanged(ref installsDates, value);
        }

        private ObservableCollection<ISeries>? pieChart;
        public ObservableCollection<ISeries>? PieChart
        {
            get => pieChart;
            set => this.RaiseAndSetIfChanged(ref pieChart, value);
        }
        
        private ObservableCollection<ISeries>? installsChart;
        public ObservableCollection<ISeries>? InstallsChart
        {
            get => installsChart;
            set => this.RaiseAndSetIfChanged(ref installsChart, value);
        }

        public ObservableCollection<Axis> XAxes { get; set; }
        public ObservableCollection<Axis> YAxes { get; set; }
        
        public ReactiveCommand<Unit, Unit> RefreshCharts { get; }

        public AccountingCardViewModels(InvoiceClient invoiceClient, PaymentClient paymentClient)
        {

            // The three figures are awaited one after another. The command can run only while
            // StudentId is non-empty, as given by the observable passed as its second argument.
            RefreshCharts = ReactiveCommand.CreateFromTask(async () =>
            {
                var advancement = await invoiceClient.AdvancementByStudent(_studentId);
                var paid = await invoiceClient.PaidByStudent(_studentId);
                var due = await invoiceClient.DueByStudent(_studentId);
                
                App.Run(() =>
                {
                    TotalPaid = paid.FormattedValue;
                    TotalDue = due.FormattedValue;
                    // P2 renders the advancement ratio as a percentage with two decimals, so
                    // 0.4567 becomes about 45.67 %, with the exact form depending on culture.
                    Advancement = advancement.ToString("P2");
                    UxState = UxState.Done;
                });
            }, this.WhenAnyValue(x => x.StudentId).Select(id => !id.IsEmpty));

            // A failure of the command arrives here instead of being rethrown. All three figures
            // get the error text, so values from a previous student are not left on screen.
            RefreshCharts.ThrownExceptions
                .Subscribe(exception =>
                {
                    TotalDue =
                        TotalPaid =
                            Advancement = Lang.Error;
                    UxState = UxState.Error;
                    ErrorText = exception.Message;
                    WpfLogger.Log(exception);
                });

            // IsExecuting reports false both on subscription and when a run ends, so the state is
            // set back to Ready after each run.
            RefreshCharts.IsExecuting
                .Where(has => !has)
                .Subscribe(_ => UxState = UxState.Ready);

            XAxes = [new Axis()];
            YAxes = [new Axis()];

            // Each payment becomes one column: X is its position in the list and Y is its amount
            // converted to double, so columns follow the order the payment stream returns them.
            var barSeries = new ColumnSeries<MoneyModel>
            {
                Mapping = (m, i) => new Coordinate(i, (double)m.Value)
            };
            InstallsChart = [barSeries];

            // On every id change, the old columns and date labels are cleared before any new data
            // arrives.
            this.WhenAnyValue(x => x.StudentId)
                .Subscribe(_ =>
                {
                    barSeries.Values = null;
                    XAxes[0].Labels = null;
                });

            // RefreshCharts emits only after a successful run, so the payment chart reloads after
            // the totals and not after a failure.
            RefreshCharts.ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ =>
                {
                    App.Run(async () =>
                    {
                        var values = new List<MoneyModel>();
                        var dates = new List<string>();

                        await foreach (var item in paymentClient.ByStudent(e => e.StudentId = _studentId))
                        {
                            values.Add(item.Value);
                            dates.Add(item.Key.ToString("dd-MMM-yy"));
                        }
                        
                        App.Run(() =>
                        {
                            barSeries.Values = values.ToArray();
                           
                            int count = values.Count;
                            // Keeps roughly twelve visible date labels. With 30 payments the step
                            // is 30 / 12 = 2, so indices 0, 2, 4 and so on keep their date and the
                            // rest get an empty string. With 0 to 23 payments the step is 1, so
                            // every label shows.
                            int step = Math.Max(1, count / 12);

                            XAxes[0].Labels = dates.Select
                            (
                                (l, i) => 
                                    i % step == 0 
                                        ? l 
                                        : string.Empty
                            ).ToArray();
                        });
                    });
                });

            // Setting a non-empty id runs the command automatically. InvokeCommand skips the call
            // while the command cannot execute.
            this.WhenAnyValue(x => x.StudentId)
                .Where(id => !id.IsEmpty)
                .Select(_ => Unit.Default)
                .InvokeCommand(RefreshCharts);
        }
        /// <summary>
        /// RaiseAndSetIfChanged notifies only on a real change, so passing through Id.Empty forces
        /// both the chart clearing and a new command run for the same student. If the id is already
        /// empty, nothing reloads.
        /// </summary>
        public override void Refresh()
        {
            var old = StudentId;
            StudentId = Id.Empty;
            StudentId = old;
        }

        public string TotalPaidString { get; set; }
        public string TotalDueString { get; set; }
        public string AdvancementString { get; set; }
    }
}
