/*
 * Runs the fee export screen, which acts as its own data context and view model. The constructor
 * fills the period presets, the class groups and the invoice items from the school's services. A
 * throttled observer reloads the invoice items whenever the group or period changes. Each button
 * sets the five sheet flags and calls Export_Report. That method asks the exporter for one
 * workbook and adds the chosen sheets. Every sheet builder reads the same fields (campaign, track,
 * group, invoice item, student, start and end), so the export always uses whatever the form holds
 * at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Groups;
using galneTra.Platform.Extensions;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Campaigns.Terms;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Finances.InvoiceItems.Forms;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.Platform.WPF.Export;
using MaterialDesignThemes.Wpf;

namespace galneTra.UI.Desktop.Views.Finances
{
    [ObservableObject]
    public partial class PrintingOptions : UserControl, IViewFor
    {
        /// <summary>
        /// The control is its own view model; the getter returns this and the setter ignores
        /// assignments, so WhenAnyValue below observes the control's generated properties.
        /// </summary>
        public object ViewModel
        {
            get => this;
            set { }
        }

        /// <summary>
        /// All filters are optional; a null id leaves that filter unset. A null groupId becomes
        /// Id.Empty, which the code treats as "all groups".
        /// </summary>
        public PrintingOptions(Id? campaignId = null, Id? trackId = null, Id? groupId = null, Id? studentId = null)
        {
            // Both sources must exist before InitializeComponent, because the XAML binds to
            // Groups.View and InvoiceItems.View. Grouping by Description makes each Description
            // value a bold header in the combo box. The "All groups" entry has an empty
            // Description, so it forms its own header group.
            _groups = new CollectionViewSource()
            {
                Source = new ObservableCollection<GroupModel>()
                {
                    new GroupModel { Name = Lang.All_groups, Description = string.Empty, Id = Id.Empty },
                },
                GroupDescriptions = { new PropertyGroupDescription(nameof(GroupModel.Description)) }
            };

            _invoiceItems = new CollectionViewSource()
            {
                Source = new ObservableCollection<InvoiceItemModel>()
                {
                    _defaultInvoiceItem,
                },
                GroupDescriptions = { new PropertyGroupDescription(nameof(InvoiceItemModel.Description)) }
            };

            InitializeComponent();

            // These assignments write backing fields directly, so no change notifications fire
            // before DataContext is set.
            _campaignId = campaignId;

            _trackId = trackId;

            _studentId = studentId;

            // This is a placeholder that carries only the requested id. The observer below still
            // sees a non-empty id and loads that group's invoice items.
            _group = new GroupModel { Id = groupId ?? Id.Empty };

            // Binding to this is what lets the DatePickers and combo boxes reach StartOn, EndsOn,
            // Groups and InvoiceItems.
            DataContext = this;

            // Keys are KeyValue<DateTime?, DateTime?> pairs of start and end, and values are
            // display names. _Selector_OnSelectionChanged unpacks the key into the period.
            _terms.ItemsSource = new ObservableDictionary<object, string>();

            // The school's terms are added one by one as period choices, converted to local time.
            // The fixed relative presets are added in the final callback.
            App.Run(() => App.Get<TermClient>().BySchool(App.Settings.Account.SchoolId),
                item =>
                {
                    ((IDictionary<object, string>)_terms.ItemsSource).Add(new KeyValue<DateTime?, DateTime?>(item.StartOn.LocalDateTime(),
                        item.EndsOn.LocalDateTime()), item.Name);
                },
                () =>
                {
                    // All presets are computed from one captured "now", so they stay consistent
                    // with each other. Example with now on 15 March: Last month runs from 1 Feb (1
                    // March minus one month) to the last day of February (1 March minus one day).
                    // This month runs from 1 March to now. "All time" uses null bounds, so no date
                    // filter is applied. Today is added last, and the closing tuple assignment
                    // sets the initial period from that final entry.
                    var now = DateTime.Now;

                    ((IDictionary<object, string>)_terms.ItemsSource).Add(new KeyValue<DateTime?, DateTime?>(null, null), Lang.All_time);

                    ((IDictionary<object, string>)_terms.ItemsSource).Add(
                        new KeyValue<DateTime?, DateTime?>(new DateTime(now.Year, 1, 1), now), Lang.This_year);

                    ((IDictionary<object, string>)_terms.ItemsSource).Add(
                        new KeyValue<DateTime?, DateTime?>(new DateTime(now.Year, now.Month, 1).AddMonths(-1),
                            new DateTime(now.Year, now.Month, 1).AddDays(-1)), Lang.Last_month);

                    ((IDictionary<object, string>)_terms.ItemsSource).Add(new KeyValue<DateTime?, DateTime?>(new DateTime(now.Year, now.Month, 1), now),
                        Lang.This_month);

                    ((IDictionary<object, string>)_terms.ItemsSource).Add(
                        new KeyValue<DateTime?, DateTime?>(now.LastMonday().AddDays(-7), now.LastMonday().AddDays(-1)),
                        Lang.Last_week);

                    ((IDictionary<object, string>)_terms.ItemsSource).Add(new KeyValue<DateTime?, DateTime?>(now.LastMonday(), now), Lang.This_week);

                    ((IDictionary<object, string>)_terms.ItemsSource).Add(
                        new KeyValue<DateTime?, DateTime?>(now.AddDays(-1).Date, now.Date), Lang.Yesterday);

                    ((IDictionary<object, string>)_terms.ItemsSource).Add(
                        new KeyValue<DateTime?, DateTime?>(new DateTime(now.Year, now.Month, now.Day), now), Lang.Today);

                    (StartOn, EndsOn) = (KeyValue<DateTime?, DateTime?>)_terms.ItemsSource.Last().Key;
                });

            // Each item is a parent grouping with its own Groups. Every group is copied with
            // Description set to the parent's Name, so the combo box lists groups under their
            // parent's header.
            App.Run(() => App.Get<GroupClient>().GroupThree(App.Settings.Account.SchoolId),
                item =>
                {
                    foreach (var group in item.Groups)
                        ((IList)_groups.Source).Add(group with { Description = item.Name });
                });

            // The observer emits the (Group, StartOn, EndsOn) tuple. Throttle waits 500 ms of
            // quiet so that picking a preset, which sets two dates, causes one reload.
            // DistinctUntilChanged drops repeated tuples. ObserveOn returns to the UI thread,
            // because the throttled value arrives off it and the handler changes a bound
            // collection.
            this.WhenAnyValue(e => e.Group, e => e.StartOn, e => e.EndsOn)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(group =>
                {
                    // The previous id is captured before the list is cleared, so the same fee can
                    // be selected again once the new group's items arrive.
                    var previousItemId = InvoiceItem?.Id;

                    ((IList)_invoiceItems.Source).Clear();

                    ((IList)_invoiceItems.Source).Add(_defaultInvoiceItem);

                    // With no group, or the "All groups" entry, no service call is made, and the
                    // list keeps only the default entry.
                    if (group.Item1 == null || group.Item1.Id.IsEmpty)
                    {
                        if (previousItemId.IsEmpty())
                            InvoiceItem = _defaultInvoiceItem;

                        return;
                    }

                    // Invoice items are fetched for the group, campaign and current period.
                    // Description is set to PlanName so items are grouped by plan. When loading
                    // completes, the item whose id matches the previous selection is selected
                    // again, otherwise "all fees".
                    App.Run(() => App.Get<InvoiceItemClient>().ByGroup(group.Item1.Id, _campaignId, _startOn, _endsOn),
                        item =>
                        {
                            ((IList)_invoiceItems.Source).Add(item with { Description = item.PlanName });
                        },
                        () => { InvoiceItem = (((IList<InvoiceItemModel>)_invoiceItems.Source)
                            .FirstOrDefault(e => e.Id == previousItemId) ?? _defaultInvoiceItem); });
                });
        }

        /// <summary>
        /// Setting both dates here also updates the DatePickers through their bindings and triggers
        /// the throttled invoice-item reload.
        /// </summary>
        private void _Selector_OnSelectionChanged(object sender, EventArgs e)
        {
            (StartOn, EndsOn) = (KeyValue<DateTime?, DateTime?>)_terms.SelectedValue;
        }

        /// <summary>
        /// This is async void, so failures are caught inside the sheet callback: the form is closed
        /// and the error is shown. The flags are read when the callback runs, not when the export
        /// is requested.
        /// </summary>
        async void Export_Report()
        {
            await App.Export(exporter => exporter.Named(Lang.School_fees_report)
                .Add(async book =>
                {
                    using (book.Wait())
                    {
                        try
                        {
                            // Only the per-group journal is awaited, because it first streams the
                            // group list. The other builders register sheets whose data sources
                            // are lambdas run later by the exporter.
                            if (_exportPerGroupJournal) await Add_PerGroupJournal(book);

                            if (_exportSolventStudents) Add_SolventStudents(book);

                            if (_exportInsolventStudents) Add_InsolventStudents(book);

                            if (_exportCashJournal) Add_CashJournal(book);

                            if (_exportExpenses) Add_Expenses(book);
                        }
                        catch (Exception ex)
                        {
                            App.CloseForm(this);
                            await App.ShowError(ex);
                        }
                    }
                }));
        }

        /// <summary>
        /// Column order matters to InvoiceItemTotalRow: Name 0, Group 1, Label 2, Amount 3, Paid 4,
        /// Balance 5, Advancement 6. Advancement is shown as a two-decimal percentage.
        /// </summary>
        void InvoiceItemPropertyMapper(ExportDefinition<InvoiceItemModel>.ExportPropertyBuilder e)
        {
            e.Property(Lang.Name, v => v.StudentName)
                .Property(Lang.Group, v => v.Academics.Group)
                .Property(Lang.Label, v => v.Academics.BillingPlan)
                .Property(Lang.Amount, v => v.Amount)
                .Property(Lang.Paid, v => v.PaidAmount)
                .Property(Lang.Balance, v => v.RemainedAmount)
                .Property(Lang.Advancement, v => $"{v.Advancement:P2}");
        }

        /// <summary>
        /// This is called once per column header with the rows already collected, and returns that
        /// column's cell in the totals row. Null leaves the cell empty. Errors are shown without
        /// awaiting, and null is returned so the export continues.
        /// </summary>
        object InvoiceItemTotalRow(string header, List<List<object>> rowData)
        {
            try
            {
                // Indices 3 and 4 are the Amount and Paid columns; non-money cells count as zero.
                MoneyModel GetTotalAmount() => rowData.Sum(e => e[3] as MoneyModel ?? MoneyModel.Zero);
                MoneyModel GetPaidAmount() => rowData.Sum(e => e[4] as MoneyModel ?? MoneyModel.Zero);

                if (header == Lang.BillingPlan) return Lang.Total;
                if (header == Lang.Amount) return GetTotalAmount();
                if (header == Lang.Paid) return GetPaidAmount();
                if (header == Lang.Balance) return GetTotalAmount() - GetPaidAmount();
                // Example: total 200 and paid 50 give 0.25, formatted "P2" as 25.00 percent. A
                // zero total yields 0 instead of dividing by zero.
                if (header == Lang.Advancement)
                    return (GetTotalAmount().Value == 0 ? 0 : GetPaidAmount().Value / GetTotalAmount().Value)
                        .ToString("P2");
                return null;
            }
            catch (Exception ex)
            {
                _ = App.ShowError(ex);
                return null;
            }
        }

        /// <summary>
        /// Each group returned by the filtered query gets its own sheet, named by group number,
        /// listing that group's student balances and ending with a totals row.
        /// </summary>
        async Task Add_PerGroupJournal(DataExporter book)
        {
            var report = App.Get<GroupClient>()
                .By(schoolId: App.Settings.Account.SchoolId,
                    campaignId: _campaignId,
                    trackId: _trackId,
                    groupId: _group?.Id,
                    invoiceItemId: _invoiceItem?.Id,
                    studentId: _studentId,
                    startedOn: _startOn,
                    endsOn: _endsOn);

            // The async stream is consumed as it arrives, so sheets are added one group at a time.
            await foreach (var group in report)
                book.Add<InvoiceItemModel>().Named(group.Number).Map(InvoiceItemPropertyMapper).From(() =>
                        App.Get<FinanceClient>().ByStudents(schoolId: App.Settings.Account.SchoolId,
                            campaignId: _campaignId,
                            trackId: _trackId,
                            groupId: group.Id,
                            studentId: _studentId,
                            startedOn: _startOn,
                            endsOn: _endsOn))
                    .AddRow(InvoiceItemTotalRow);
        }

        /// <summary>
        /// This sheet and the one below call the same student query with the two solvency flags set
        /// in opposite ways. Both use the current group, invoice item and period.
        /// </summary>
        void Add_SolventStudents(DataExporter book)
        {
            book.Add<InvoiceItemModel>()
                .Named(Lang.All_Solvent_Students)
                .Map(InvoiceItemPropertyMapper)
                .From(() => App.Get<FinanceClient>().ByStudents(schoolId: App.Settings.Account.SchoolId,
                    campaignId: _campaignId,
                    trackId: _trackId,
                    groupId: _group?.Id,
                    invoiceItemId: _invoiceItem?.Id,
                    studentId: _studentId,
                    solvented: false,
                    insolvented: true,
                    startedOn: _startOn,
                    endsOn: _endsOn)).AddRow(InvoiceItemTotalRow);
        }

        void Add_InsolventStudents(DataExporter book)
        {
            book.Add<InvoiceItemModel>()
                .Named(Lang.All_Insolvent_Students)
                .Map(InvoiceItemPropertyMapper)
                .From(() => App.Get<FinanceClient>().ByStudents(schoolId: App.Settings.Account.SchoolId,
                    campaignId: _campaignId,
                    trackId: _trackId,
                    groupId: _group?.Id,
                    invoiceItemId: _invoiceItem?.Id,
                    studentId: _studentId,
                    solvented: true,
                    insolvented: false,
                    startedOn: _startOn,
                    endsOn: _endsOn)).AddRow(InvoiceItemTotalRow);
        }

        /// <summary>
        /// The cash journal goes in a nested book named Cash journal. Its subtitle is the group's
        /// full name and the humanized period, on two lines.
        /// </summary>
        void Add_CashJournal(DataExporter book)
        {
            book.Named(Lang.Cash_journal)
                .Add(x =>
                {
                    // The columns are Date 0, Reference 1, Label 2, Paid by 3, Paid to 4, Debit 5,
                    // Credit 6 and Balance 7. PaymentTotalRow relies on this order. A negative
                    // amount shows as a positive debit and a positive amount as a credit. Balance
                    // adds each amount to the running total the exporter passes in. Example: +100
                    // then −30 gives credit 100, debit 30 and balances 100 and 70.
                    x.Add<PaymentModel>().Named(Lang.Cash_journal).Titled(Lang.Cash_journal)
                        .SubTitled($"{_group?.FullName} {Environment.NewLine} {_startOn.Humanize(_endsOn)}")
                        .From(() => App.Get<PaymentClient>().By(schoolId: App.Settings.Account.SchoolId,
                            campaignId: _campaignId,
                            trackId: _trackId,
                            groupId: _group?.Id,
                            invoiceItemId: _invoiceItem?.Id,
                            studentId: _studentId,
                            startedOn: _startOn,
                            endsOn: _endsOn))
                        .OnProgress(async controller =>
                        {
                            // A load error is shown first, then the form is closed.
                            if (controller.Error is { } error)
                            {
                                await App.ShowError(error, true);
                                App.CloseForm(this);
                            }
                        })
                        .AddRow()
                        .AddRow(PaymentTotalRow)
                        .Map(e => e.Property(Lang.Date, v => v.CreatedOn)
                            .Property(Lang.Reference_Number, v => v.Number)
                            .Property(Lang.Label, v => v.Name)
                            .Property(Lang.Paid_By, v => v.IsPaidBy)
                            .Property(Lang.Paid_To, v => v.CreatedBy.FullName)
                            .Property(Lang.Debit, v => v.Amount < MoneyModel.Zero ? -v.Amount : MoneyModel.Zero)
                            .Property(Lang.Credit_Finance, v => v.Amount > MoneyModel.Zero ? v.Amount : MoneyModel.Zero)
                            .Property(Lang.Balance, (v, total) => total + v.Amount));
                });
        }

        /// <summary>
        /// Expenses use only the school and period: all payments are fetched and kept only when
        /// negative. The group, invoice item and student filters do not apply, although the
        /// subtitle still shows the group name.
        /// </summary>
        void Add_Expenses(DataExporter book)
        {
            book.Add<PaymentModel>(x =>
                x.Named(Lang.Expenses).Titled(Lang.Expenses)
                    .SubTitled($"{_group?.FullName} {Environment.NewLine} {_startOn.Humanize(_endsOn)}")
                    .From(() => App.Get<PaymentClient>().All(schoolId: App.Settings.Account.SchoolId,
                            startedOn: _startOn,
                            endsOn: _endsOn)
                        .Where(e => e.Amount.Value < 0))
                    .AddRow(PaymentTotalRow)
                    .Map(e => e.Property(Lang.Date, v => v.CreatedOn)
                        .Property(Lang.Reference_Number, v => v.Number)
                        .Property(Lang.Label, v => v.Name)
                        .Property(Lang.Paid_By, v => v.IsPaidBy)
                        .Property(Lang.Paid_To, v => v.CreatedBy.FullName)
                        .Property(Lang.Amount, v => v.AmountString)
                        .Property(Lang.Debit, v => v.Amount < MoneyModel.Zero ? -v.Amount : MoneyModel.Zero)
                        .Property(Lang.Credit_Finance, v => v.Amount > MoneyModel.Zero ? v.Amount : MoneyModel.Zero)
                        .Property(Lang.Balance, (v, total) => total + v.Amount)));
        }

        /// <summary>
        /// Builds the totals row for payment sheets: "Total" under Paid to, the debit and credit
        /// sums, and the balance as credits minus debits.
        /// </summary>
        object PaymentTotalRow(string header, List<List<object>> rowData)
        {
            try
            {
                // Indices 5 and 6 are read as money, and any other value counts as zero. Example:
                // debits 30 and credits 100 give a balance of 70.
                MoneyModel GetTotalAmount() => rowData.Sum(e => e[5] as MoneyModel ?? MoneyModel.Zero);
                MoneyModel GetPaidAmount() => rowData.Sum(e => e[6] as MoneyModel ?? MoneyModel.Zero);

                if (header == Lang.Paid_To) return Lang.Total;
                if (header == Lang.Debit) return GetTotalAmount();
                if (header == Lang.Credit_Finance) return GetPaidAmount();
                if (header == Lang.Balance) return GetPaidAmount() - GetTotalAmount();
                return null;
            }
            catch (Exception ex)
            {
                _ = App.ShowError(ex);
                return null;
            }
        }

        /// <summary>
        /// Each button handler sets all five flags, because they are shared fields. A previous
        /// click's choice would otherwise carry into the next export.
        /// </summary>
        private void Export_Cash_journal_Onclick(object sender, RoutedEventArgs e)
        {
            _exportPerGroupJournal = false;
            _exportCashJournal = true;
            _exportSolventStudents = false;
            _exportInsolventStudents = false;
            _exportExpenses = false;

            Export_Report();
        }

        private void Export_Solvent_Students_Onclick(object sender, RoutedEventArgs e)
        {
            _exportPerGroupJournal = false;
            _exportCashJournal = false;
            _exportSolventStudents = true;
            _exportInsolventStudents = false;
            _exportExpenses = false;

            Export_Report();
        }

        private void Export_Insolvent_Students_Onclick(object sender, RoutedEventArgs e)
        {
            _exportPerGroupJournal = false;
            _exportCashJournal = false;
            _exportSolventStudents = false;
            _exportInsolventStudents = true;
            _exportExpenses = false;

            Export_Report();
        }

        /// <summary>
        /// This button turns on every sheet, in the order set in Export_Report: group journals,
        /// solvent students, insolvent students, cash journal, expenses.
        /// </summary>
        private void Export_All_Onclick(object sender, RoutedEventArgs e)
        {
            _exportPerGroupJournal = true;
            _exportCashJournal = true;
            _exportSolventStudents = true;
            _exportInsolventStudents = true;
            _exportExpenses = true;

            Export_Report();
        }
    }
}
