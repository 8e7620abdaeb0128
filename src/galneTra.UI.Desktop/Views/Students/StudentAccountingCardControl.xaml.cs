/*
 * Loads one student's accounting figures and turns them into chart series and display text for a
 * WPF card. Two commands share the selected student id: one fetches advancement, paid and due
 * amounts in parallel and then rebuilds the pie slices, and the other streams date and amount
 * pairs into a column series with date labels. Both fire automatically whenever a non-empty
 * student id is set. Failures from either command go to one handler that switches every text to
 * the error state. The load and error paths are tracked through UxState.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.Views.Shared;
using LiveChartsCore;
using LiveChartsCore.Drawing;
using LiveChartsCore.Kernel;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.SKCharts;
using ReactiveUI;
using SkiaSharp;
using Exception = System.Exception;

namespace galneTra.UI.Desktop.Views.Students {
    public sealed class AccountingCardViewModels : ReactiveModelView {
        private string _advancement;
        private MoneyModel _due;

        private ObservableCollection<ISeries> _installsChart;
        private List<string> _installsDates;
        /// <summary>
        /// Written by the parallel load continuations and read afterwards when the pie slices are
        /// built, so they carry the money models themselves and not just the formatted text.
        /// </summary>
        private MoneyModel _paid;
        private ObservableCollection<ISeries> _pieChart;
        private Id _studentId;
        private string _totalDue;
        private string _totalPaid;
#pragma warning disable 8618
        public AccountingCardViewModels() {
            var invoiceItemClient = App.Sdk.Build<InvoiceItemClient>();
            var paymentClient = App.Sdk.Build<PaymentClient>();

            PieChart = new();
            InstallsChart = new();
            InstallsDates = new();

            // Task.WhenAll starts the three requests together, and the follow-up step runs only
            // after all three continuations have finished, so _paid and _due are filled before the
            // slices read them.
            var refreshPieChart = ReactiveCommand.CreateFromTask(
                () => Task.WhenAll(
                        invoiceItemClient.AdvancementByStudent(_studentId)
                            .ContinueWith(task => { Advancement = task.Result.ToString("P2"); }),

                        invoiceItemClient.PaidByStudent(_studentId).ContinueWith(task => {
                            _paid = task.Result;
                            TotalPaid = task.Result.FormattedValue;
                        }),

                        invoiceItemClient.DueByStudent(_studentId).ContinueWith(task => {
                            _due = task.Result;
                            TotalDue = task.Result.FormattedValue;
                        }))
                    .ContinueWith(task => {
                        // Rethrows a failed request so the command reports it through ThrownExceptions.
                        task.GetAwaiter().GetResult();
                        // Clearing first makes a reload replace the slices instead of adding to
                        // them, so a finished load always leaves exactly two slices.
                        PieChart.Clear();
                        PieChart.Add(
                            new PieSeries<MoneyModel> {
                                Name = TotalPaidString,
                                Values = new[] { _paid },
                                Fill = new SolidColorPaint(SKColors.Green),
                                Pushout = 5,
                                InnerRadius = 5,
                                DataLabelsFormatter = point => point.Model?.FormattedValue,
                                Mapping = (model, point) => {
                                    // X comes from the point's entity index, or 0 when metadata is
                                    // missing, and Y is the money value, so each slice is sized by
                                    // its amount.
                                    point.Coordinate =
                                        new(point.Context.Entity.MetaData?.EntityIndex ?? 0, model.Value);
                                }
                            });

                        PieChart.Add(new PieSeries<MoneyModel> {
                            Name = TotalDueString,
                            Values = new[] { _due },
                            Fill = new SolidColorPaint(SKColors.Red),
                            InnerRadius = 5,
                            DataLabelsFormatter = point => point.Model?.FormattedValue,
                            Mapping = (model, point) => {
                                point.Coordinate =
                                    new(point.Context.Entity.MetaData?.EntityIndex ?? 0, model.Value);
                            }
                        });

                        // Set only after both slices are added, so Ready never shows a half-built
                        // pie.
                        UxState = UxState.Ready;
                    }),
                /* canExecute: */ this.WhenAnyValue(_ => _.StudentId,
                    e => {
                        // Also a side effect: an empty id disables the command and marks the card
                        // Invalid, and this runs on every StudentId change, including the brief
                        // empty value that Refresh sets.
                        if (e.IsEmpty == false) return true;
                        UxState = UxState.Invalid;
                        return false;
                    }));

            // Every emitted value is a KeyValuePair of payment date and amount, and this pair type
            // is what the subscriber below reads.
            RefreshCharts = ReactiveCommand.CreateFromObservable(
                () => {
                    InstallsChart.Clear();
                    InstallsDates.Clear();
                    return paymentClient.ByStudent(_studentId).ToObservable();
                },
                /* canExecute: */ this.WhenAnyValue(_ => _.StudentId,
                    e => {
                        if (e.IsEmpty == false) return true;
                        UxState = UxState.Invalid;
                        return false;
                    }));

            // Runs once per emitted pair: the first pair of a load adds the column series, and
            // that series' values collection then receives each pair's amount.
            RefreshCharts.Subscribe(item => {
                var values = InstallsChart.Count == 0
                    ? new ObservableCollection<MoneyModel>()
                    : (ObservableCollection<MoneyModel>)((ColumnSeries<MoneyModel>)InstallsChart[0]).Values;
                if (InstallsChart.Count == 0)
                InstallsChart.Add(new ColumnSeries<MoneyModel> {
                    Name = Lang.Paid,
                    Fill = new LinearGradientPaint(new[] {
                        new SKColor(255, 140, 148),
                        new SKColor(220, 237, 194)
                    }, new(0.5f, 0f), new(0.5f, 1f)),
                    Values = values,
                    DataLabelsPaint = new SolidColorPaint(new SKColor(30, 30, 30)),
                    DataLabelsFormatter = point => point.Model?.FormattedValue,
                    DataLabelsPosition = DataLabelsPosition.Left,
                    DataLabelsSize = 5,
                    Mapping = (model, point) => {
                        point.Coordinate =
                            new(point.Context.Entity.MetaData?.EntityIndex ?? 0, model.Value);
                    }
                });
                values.Add(item.Value);
                // Labels are day, abbreviated month and two-digit year, separated by hyphens.
                InstallsDates.Add(item.Key.ToString("dd-MMM-yy"));
            });

            // Subscribing to ThrownExceptions handles the commands' failures here, so ReactiveUI
            // does not send them on to its default handler. Merging the two streams sends both
            // failures through this one handler.
            RefreshCharts.ThrownExceptions.Merge(refreshPieChart.ThrownExceptions).Subscribe(exception => {
                // All three texts show the same error word, so no stale figures from an earlier
                // student stay visible.
                TotalPaid = TotalDue = Advancement = Lang.Error;
                UxState = UxState.Error;
                ErrorText = exception.Message;
                Loggy.Log(exception);
            });

            // WhenAnyValue also emits the current value when subscribed, and the filter keeps
            // empty ids out, so both loads start only for a real student.
            var studentChanged = this.WhenAnyValue(_ => _.StudentId)
                .Where(e => !e.IsEmpty)
                .Select(_ => Unit.Default);
            // InvokeCommand runs the command only while its canExecute is true, and that holds
            // here because empty ids were already filtered out.
            studentChanged.InvokeCommand(refreshPieChart);
            studentChanged.InvokeCommand(RefreshCharts);
        }
#pragma warning restore 8618
        /// <summary>
        /// RaiseAndSetIfChanged notifies only when the value actually changes, which is why Refresh
        /// must go through an empty id.
        /// </summary>
        public Id StudentId { get => _studentId; set => this.RaiseAndSetIfChanged(ref _studentId, value); }
        public string TotalPaid { get => _totalPaid; set => this.RaiseAndSetIfChanged(ref _totalPaid, value); }
        public string TotalDue { get => _totalDue; set => this.RaiseAndSetIfChanged(ref _totalDue, value); }
        public string Advancement { get => _advancement; set => this.RaiseAndSetIfChanged(ref _advancement, value); }
        public List<string> InstallsDates { get => _installsDates; set => this.RaiseAndSetIfChanged(ref _installsDates, value); }
        public ObservableCollection<ISeries> PieChart { get => _pieChart; set => this.RaiseAndSetIfChanged(ref _pieChart, value); }

        public ObservableCollection<ISeries> InstallsChart {
            get => _installsChart;
            set => this.RaiseAndSetIfChanged(ref _installsChart, value);
        }

        public ObservableCollection<Axis> XAxes { get; set; }
        public ObservableCollection<Axis> YAxes { get; set; }
        public ReactiveCommand<Unit, KeyValuePair<DateTimeOffset, MoneyModel>> RefreshCharts { get; }

        /// <summary>
        /// Setting the same id again would raise no notification, so passing through Id.Empty
        /// forces two changes and the second one reloads. For example, with the same student still
        /// selected, a direct reassignment triggers nothing. Going through empty first briefly sets
        /// the card to Invalid, and then both loads start again.
        /// </summary>
        public override void Refresh() {
            var backup = StudentId;
            StudentId = Id.Empty;
            StudentId = backup;
        }

        /// <summary>
        /// Used as the pie series names when the slices are built, so it must be set before a load
        /// for the names to show.
        /// </summary>
        public string TotalPaidString { get; set; }
        public string TotalDueString { get; set; }
        public string AdvancementString { get; set; }
    }
}
