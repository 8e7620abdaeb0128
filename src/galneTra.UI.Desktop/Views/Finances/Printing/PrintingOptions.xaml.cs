/*
 * Builds a school fees workbook from a date range, group and fee chosen on screen; the button that
 * is clicked decides which sheets it holds. The constructor fills the range presets and the group
 * list. A throttled reactive pipeline refills the fee list for the chosen group and keeps the
 * earlier fee selected when it is still present. Each export button sets five section flags and
 * calls Export_Report, which adds sheets to a DataExporter in a fixed order: per-group journals,
 * solvent students, insolvent students, cash journal, then expenses. Every sheet query reads the
 * same filter state: bank account, campaign, track, group, fee, student and date range, plus the
 * school id from the app settings.
 */
using galneTra.Platform.ViewModels.Finances.BankAccounts;
using galneTra.Platform.Standard.Models.Indentifier;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.Geo.Standard;
using System.Windows.Data;
using System.Collections.ObjectModel;
using galneTra.App.Sdk.Campaigns;
using System;
using System.Linq;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.WPF.Export;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Reactive.Linq;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finances.Payments;
using ReactiveUI;
using galneTra.App.Sdk.Branches;
using GroupClient = galneTra.App.Sdk.Branches.GroupClient;

namespace galneTra.UI.Desktop.Views.Finances.Printing
{
    [ObservableObject]
    public partial class PrintingOptions : UserControl, IViewFor, IActivatableView
    {
        /// <summary>
        /// Source for the group combo box. It is grouped by Description, which the constructor sets
        /// to each group's parent name, and it is seeded with an All groups entry whose Id is
        /// Id.Empty.
        /// </summary>
        [ObservableProperty]
        [NotNull]
        private CollectionViewSource _groups;

        /// <summary>
        /// Source for the fee combo box, grouped by Description, which is set to each loaded item's
        /// plan name. Its first entry is always _defaultInvoiceItem, because every reload clears
        /// the list and then adds that item back.
        /// </summary>
        [ObservableProperty]
        [NotNull]
        private CollectionViewSource _invoiceItems;

        /// <summary>
        /// Bank account filter. The constructor clears it for settlement accounts, so exports
        /// started from one are not filtered by account.
        /// </summary>
        [ObservableProperty]
        [NotNull]
        private BankAccountModel? _bankAccount;

        /// <summary>
        /// Selected group. A null value, or one whose Id is empty, makes the fee reload skip its
        /// query and keep only the default item.
        /// </summary>
        [ObservableProperty]
        [NotNull]
        private GroupModel? _group;

        [ObservableProperty]
        [NotNull]
        private InvoiceItemModel? _invoiceItem;

        /// <summary>
        /// Filters set once in the constructor and passed unchanged to every query.
        /// </summary>
        [ObservableProperty]
        private Id? _campaignId;

        [ObservableProperty]
        private Id? _studentId;

        [ObservableProperty]
        private Id? _trackId;

        /// <summary>
        /// Start of the report range. It is set by the range presets, the date pickers or the
        /// selector handler; the All time entry sets both bounds to null.
        /// </summary>
        [ObservableProperty]
        private DateTime? _startOn;

        [ObservableProperty]
        private DateTime? _endsOn;

        /// <summary>
        /// Section flags read by Export_Report. Each button overwrites all five before exporting,
        /// so no flag carries over from an earlier click.
        /// </summary>
        private bool _exportPerGroupJournal = true;
        private bool _exportCashJournal = true;
        private bool _exportSolventStudents = true;
        private bool _exportInsolventStudents = true;
        private bool _exportExpenses = true;

        /// <summary>
        /// Shared All fees entry with an empty Id. The fee reload adds this same instance back and
        /// falls back to it when the earlier fee is gone.
        /// </summary>
        private static readonly InvoiceItemModel _defaultInvoiceItem
            = new() { Name = Lang.All_fees, Description = string.Empty, Id = Id.Empty };

        [NotNull]
        [ObservableProperty]
        private string? _subTitle;

        /// <summary>
        /// The optional ids narrow every query. groupId only sets the starting group.
        /// </summary>
        public PrintingOptions
        (
            BankAccountModel? bankAccount = default!,
            Id? campaignId = default,
            Id? trackId = default,
            Id? groupId = default,
            Id? studentId = default
        )
        {
            // The All groups entry uses Id.Empty, which the fee pipeline treats the same as having
            // no group selected.
            _groups =
            new()
            {
                GroupDescriptions = { new PropertyGroupDescription(nameof(GroupModel.Description)) },
                Source = new ObservableCollection<GroupModel>
                {
                    new() { Name = Lang.All_groups, Description = string.Empty, Id = Id.Empty }
                }
            };

            _invoiceItems =
            new()
            {
                GroupDescriptions = { new PropertyGroupDescription(nameof(InvoiceItemModel.Description)) },
                Source = new ObservableCollection<InvoiceItemModel> { _defaultInvoiceItem }
            };

            InitializeComponent();

            // Bindings in the XAML resolve against this control's own generated properties, such
            // as Groups, InvoiceItems, StartOn and EndsOn.
            DataContext = this;

            // Backing fields are set directly here. The reactive subscription below reads them
            // later through the generated properties.
            _bankAccount = bankAccount;

            _campaignId = campaignId;

            _trackId = trackId;

            _studentId = studentId;

            // The starting group is a bare model carrying only the requested id, or Id.Empty, so
            // queries can filter by it before the group list has loaded.
            _group = new() { Id = groupId ?? Id.Empty };

            SubTitle = Lang.Select_a_time_range_and_download_a_report;

            // A settlement account is dropped as a filter and leaves the plain subtitle. Any other
            // account is kept and its name is added to the subtitle.
            if (bankAccount != default && !bankAccount.IsSettlement!)
            {
                SubTitle = $"{Lang.Select_a_time_range_and_download_a_report} - {bankAccount.Name}";
            }
            else
            {
                _bankAccount = default;
            }

            // All time comes first, with both bounds null. The school's terms and the fixed
            // presets are added after it.
            _terms.ItemsSource = new ObservableDictionary<object, string>
            {
                { new KeyValue<DateTime?, DateTime?>(default,default), Lang.All_time}
            };

            // Loads the school's terms and adds one entry per term, with its start and end turned
            // into local time. The last callback then adds the calendar presets.
            _ = App.Run
            (
                () => App.Get<TermClient>().BySchool(App.Settings.Account.SchoolId),
                item => _terms.ItemsSource.Add
                (
                    new KeyValue<DateTime?, DateTime?>
                    (
                        item.StartOn!.LocalDateTime(),
                        item.EndsOn!.LocalDateTime()
                    ),
                    $"{item.Name}"
                ),
                () =>
                {
                    // Every preset is computed from this one captured instant, so the presets
                    // agree with each other.
                    var now = DateTime.Now;

                    // Midnight on the first day of the current month; the month presets step back
                    // from it. Example: on May 20 the entries are February, March and April as
                    // whole months, then May 1 up to now.
                    var month = new DateTime(now.Year, now.Month, 1);

                    // Year to date: January 1 up to now.
                    _terms.ItemsSource.Add
                    (
                        new KeyValue<DateTime?, DateTime?>(new(now.Year, 1, 1), now),
                        string.Format(Lang.All_of__0_, now.Year).Sentencize()
                    );

                    // Whole month three months back, ending on the day EndOfMonth gives for it;
                    // the next two entries repeat this for two months and one month back.
                    _terms.ItemsSource.Add
                    (
                        new KeyValue<DateTime?, DateTime?>
                        (
                            month.AddMonths(-3),
                            month.AddMonths(-3).EndOfMonth()
                        ),
                        string.Format(Lang.The_month_of__0_MMMM_, month.AddMonths(-3)).Sentencize()
                    );

                    _terms.ItemsSource.Add
                    (
                        new KeyValue<DateTime?, DateTime?>
                        (
                            month.AddMonths(-2),
                            month.AddMonths(-2).EndOfMonth()
                        ),
                        string.Format(Lang.The_month_of__0_MMMM_, month.AddMonths(-2)).Sentencize()
                    );

                    _terms.ItemsSource.Add
                    (
                        new KeyValue<DateTime?, DateTime?>
                        (
                            month.AddMonths(-1),
                            month.AddMonths(-1).EndOfMonth()
                        ),
                        string.Format(Lang.The_month_of__0_MMMM_, month.AddMonths(-1)).Sentencize()
                    );

                    // Unlike the earlier months, the current month stops at now rather than at its
                    // end.
                    _terms.ItemsSource.Add
                    (
                        new KeyValue<DateTime?, DateTime?>(month, now),
                        string.Format(Lang.The_month_of__0_MMMM_, month).Sentencize()
                    );

                    // Last week runs from seven days before LastMonday to the day before
                    // LastMonday. This week then runs from LastMonday to now.
                    _terms.ItemsSource.Add
                    (
                        new KeyValue<DateTime?, DateTime?>
                        (
                            now.LastMonday().AddDays(-7),
                            now.LastMonday().AddDays(-1)
                        ),
                        Lang.Last_week
                    );

                    _terms.ItemsSource.Add
                    (
                        new KeyValue<DateTime?, DateTime?>(now.LastMonday(), now),
                        Lang.This_week
                    );

                    // Yesterday runs from yesterday's midnight to today's midnight. Example: at
                    // 14:30 on the 10th it covers the 9th at 00:00 to the 10th at 00:00.
                    _terms.ItemsSource.Add
                    (
                        new KeyValue<DateTime?, DateTime?>
                        (
                            now.AddDays(-1).Date,
                            now.Date
                        ),
                        Lang.Yesterday
                    );

                    // Today runs from midnight to now. It is added last, and the tuple assignment
                    // below takes the last entry, so the starting range is today.
                    _terms.ItemsSource.Add
                    (
                        new KeyValue<DateTime?, DateTime?>
                        (
                            new(now.Year, now.Month, now.Day),
                            now
                        ),
                        Lang.Today
                    );

                    (StartOn, EndsOn) = (KeyValue<DateTime?, DateTime?>)_terms.ItemsSource.Last().Key;
                }
            );

            // Loads the group tree. Each returned item carries a name and a list of groups.
            _ = App.Run
            (
                () => App.Get<GroupClient>().GroupThree(App.Settings.Account.SchoolId),
                item =>
                {
                    // Each group gets its parent's name as Description, which is the grouping key,
                    // so the combo box lists groups under their parent's heading.
                    foreach (var group in item.Groups)
                    {
                        ((IList)_groups.Source).Add(group with { Description = item.Name });
                    }
                }
            );

            // Reloads the fee list when the group or either date changes. Throttle waits for 500
            // ms with no change, so the starting preset and quick picker edits cause one reload.
            // DistinctUntilChanged drops a repeat of the same three values. ObserveOn moves back
            // to the UI thread because the handler edits a bound collection.
            _ = this
                .WhenAnyValue
                (
                    e => e.Group,
                    e => e.StartOn,
                    e => e.EndsOn
                )
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe
                (
                    group =>
                    {
                        // The handler's argument is the (Group, StartOn, EndsOn) tuple. The
                        // current fee id is saved first so that fee can be selected again once the
                        // list is rebuilt.
                        var previousItemId = InvoiceItem?.Id;

                        ((IList)_invoiceItems.Source).Clear();

                        ((IList)_invoiceItems.Source).Add(_defaultInvoiceItem);

                        // With no group, or the All groups entry, no fee query runs and the list
                        // holds only the default item. That item is selected when the earlier fee
                        // id was empty.
                        if (group.Item1 == default || group.Item1.Id.IsEmpty)
                        {
                            if (previousItemId.IsEmpty())
                            {
                                InvoiceItem = _defaultInvoiceItem;
                            }

                            return;
                        }

                        // Queries the group's fees with the full filter set, including the fee
                        // selected before the reload. Each result is grouped under its plan name.
                        App.Run
                        (
                            () => App.Get<InvoiceItemClient>().ByGroup
                            (
                                group.Item1.Id,
                                e => e.SchoolId = App.Settings.Account.SchoolId,
                                e => e.BankAccountId = BankAccount?.Id,
                                e => e.CampaignId = CampaignId,
                                e => e.TrackId = TrackId,
                                e => e.GroupId = Group?.Id,
                                e => e.InvoiceItemId = InvoiceItem?.Id,
                                e => e.StudentId = StudentId,
                                e => e.StartOn = StartOn,
                                e => e.EndsOn = EndsOn
                            ),
                            item => ((IList)_invoiceItems.Source).Add
                            (
                                item with { Description = item.PlanName }
                            ),
                            () =>
                            {
                                // After loading, the item whose id matches the earlier one is
                                // selected again, or the All fees default if none matches.
                                // Example: pick fee 7, change the dates, and fee 7 stays selected
                                // if the new list still contains it.
                                InvoiceItem = ((IList<InvoiceItemModel>)_invoiceItems.
                                    Source).
                                    FirstOrDefault
                                    (
                                        e => e.Id == previousItemId
                                    ) ?? _defaultInvoiceItem;
                            }
                        );
                    }
                );
        }

        /// <summary>
        /// The control is its own view model; setting a different one throws NotSupportedException.
        /// </summary>
        public object? ViewModel { get => this; set => throw new NotSupportedException(); }

        /// <summary>
        /// Copies the chosen range's bounds into StartOn and EndsOn, which starts the throttled fee
        /// reload. SelectedValue must be a KeyValue of two nullable dates, or the cast throws.
        /// </summary>
        private void _Selector_OnSelectionChanged(object sender, EventArgs e)
        {
            (StartOn, EndsOn) = ((KeyValue<DateTime?, DateTime?>)_terms.SelectedValue);
        }

        /// <summary>
        /// Each single-section button clears every flag except its own, then exports.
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
        /// Turns on all five sections, so one workbook holds every sheet.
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

        /// <summary>
        /// Export report.
        /// </summary>
        private async void Export_Report()
        {
            // Builds one workbook named School fees report. The callback reads the flags when it
            // runs, and it adds sections in this order whichever button was pressed.
            await App.Export(e => e.Named(Lang.School_fees_report).Add(async (DataExporter book) =>
            {
                // book.Wait() returns a disposable that is held until the callback ends.
                using var _ = book.Wait();

                try
                {
                    // Only the per-group journal is awaited, because it must step through the
                    // groups before it can add one sheet per group. The other sections each add a
                    // single sheet.
                    if (_exportPerGroupJournal)
                    {
                        await Add_PerGroupJournal(book);
                    }

                    if (_exportSolventStudents)
                    {
                        Add_SolventStudents(book);
                    }

                    if (_exportInsolventStudents)
                    {
                        Add_InsolventStudents(book);
                    }

                    if (_exportCashJournal)
                    {
                        Add_CashJournal(book);
                    }

                    if (_exportExpenses)
                    {
                        Add_Expenses(book);
                    }
                }
                catch (Exception f)
                {
                    // Any failure while sections are being added closes this form and then shows
                    // the error.
                    App.CloseForm(this);
                    await App.ShowError(f);
                }
            }));
        }

        /// <summary>
        /// Maps student payment.
        /// </summary>
        /// <param name="e">Item to map.</param>
        private void InvoiceItemPropertyMapper(ExportDefinition<InvoiceItemModel>.ExportPropertyBuilder e) =>
            e.Property<string>(Lang.Name, v => v.StudentName)
                .Property<string>(Lang.Group, v => v.Academics!.Group)
                .Property<string>(Lang.Label, v => v.Academics!.BillingPlan)
                .Property<MoneyModel>(Lang.Amount, v => v.Amount)
                .Property<MoneyModel>(Lang.Paid, v => v.PaidAmount)
                .Property<MoneyModel>(Lang.Balance, v => v.RemainedAmount)
                .Property<string>(Lang.Advancement, v => $"{v.Advancement:P2}");

        /// <summary>
        /// Builds the totals row one cell at a time. It is called with a column header and the
        /// rows' cell values; index 3 is Amount and index 4 is Paid in InvoiceItemPropertyMapper's
        /// column order, so moving those columns changes what is summed. Cells that are not
        /// MoneyModel count as zero.
        /// </summary>
        private object? InvoiceItemTotalRow(string header, List<List<object?>> rowData)
        {
            try
            {
                MoneyModel Amount() => rowData.Sum(e => e[3] as MoneyModel ?? MoneyModel.Zero);
                MoneyModel PaidAmount() => rowData.Sum(e => e[4] as MoneyModel ?? MoneyModel.Zero);

                // Balance is Amount minus Paid. Advancement is Paid divided by Amount, or zero
                // when Amount is zero. Example: Amount 200 and Paid 50 give Balance 150 and
                // Advancement 0.25, formatted with P2. Any header not listed gets null.
                return header switch
                {
                    _ when header == Lang.BillingPlan => Lang.Total,
                    _ when header == Lang.Amount => Amount(),
                    _ when header == Lang.Paid => PaidAmount(),
                    _ when header == Lang.Balance => Amount() - PaidAmount(),
                    _ when header == Lang.Advancement => (Amount().Value == decimal.Zero ?
                        decimal.Zero : PaidAmount().Value / Amount().Value).ToString("P2"),
                    _ => default
                };
            }
            catch (Exception e)
            {
                // On failure the error is shown without awaiting, and the cell is left null.
                App.ShowError(e);
                return default;
            }
        }

        /// <summary>
        /// Adds one sheet per group returned by the filtered group query, named after that group's
        /// Number.
        /// </summary>
        private async Task Add_PerGroupJournal(DataExporter book)
        {
            // await using disposes the async enumerator even if adding a sheet throws.
            await using var groups = App.Get<GroupClient>().By
            (
                e => e.SchoolId = App.Settings.Account.SchoolId,
                e => e.BankAccountId = BankAccount?.Id,
                e => e.CampaignId = CampaignId,
                e => e.TrackId = TrackId,
                e => e.GroupId = Group?.Id,
                e => e.InvoiceItemId = InvoiceItem?.Id,
                e => e.StudentId = StudentId,
                e => e.StartOn = StartOn,
                e => e.EndsOn = EndsOn
            ).GetAsyncEnumerator();

            while (await groups.MoveNextAsync())
            {
                // group is declared inside the loop, so each sheet's query captures its own group
                // and filters by that id rather than by the selected Group.
                var group = groups.Current;

                book.Add<InvoiceItemModel>()
                    .Named(group.Number)
                    .Map(InvoiceItemPropertyMapper)
                    .From
                    (
                        () => App.Get<FinanceClient>().ByStudents
                        (
                            false,
                            false,
                            e => e.SchoolId = App.Settings.Account.SchoolId,
                            e => e.BankAccountId = BankAccount?.Id,
                            e => e.CampaignId = CampaignId,
                            e => e.TrackId = TrackId,
                            e => e.GroupId = group.Id,
                            e => e.InvoiceItemId = InvoiceItem?.Id,
                            e => e.StudentId = StudentId,
                            e => e.StartOn = StartOn,
                            e => e.EndsOn = EndsOn
                        )
                    )
                    .AddRow(InvoiceItemTotalRow);
            }
        }

        /// <summary>
        /// Solvent students for the current filters, subtitled with the humanized date range. It
        /// differs from the insolvent sheet only in its name and in the two boolean arguments,
        /// which are swapped.
        /// </summary>
        private void Add_SolventStudents(DataExporter book)
        {
            book.Add<InvoiceItemModel>()
                .Named(Lang.All_Solvent_Students)
                .SubTitled(StartOn.Humanize(EndsOn))
                .Map(InvoiceItemPropertyMapper)
                .From(() => App.Get<FinanceClient>().ByStudents
                (
                    false,
                    true,
                    e => e.SchoolId = App.Settings.Account.SchoolId,
                    e => e.BankAccountId = BankAccount?.Id,
                    e => e.CampaignId = CampaignId,
                    e => e.TrackId = TrackId,
                    e => e.GroupId = Group?.Id,
                    e => e.InvoiceItemId = InvoiceItem?.Id,
                    e => e.StudentId = StudentId,
                    e => e.StartOn = StartOn,
                    e => e.EndsOn = EndsOn
                ))
                .AddRow(InvoiceItemTotalRow);
        }

        private void Add_InsolventStudents(DataExporter book)
        {
            book.Add<InvoiceItemModel>()
            .Named(Lang.All_Insolvent_Students)
            .SubTitled(StartOn.Humanize(EndsOn))
            .Map(InvoiceItemPropertyMapper)
            .From(() => App.Get<FinanceClient>().ByStudents
            (
                true,
                false,
                e => e.SchoolId = App.Settings.Account.SchoolId,
                e => e.BankAccountId = BankAccount?.Id,
                e => e.CampaignId = CampaignId,
                e => e.TrackId = TrackId,
                e => e.GroupId = Group?.Id,
                e => e.InvoiceItemId = InvoiceItem?.Id,
                e => e.StudentId = StudentId,
                e => e.StartOn = StartOn,
                e => e.EndsOn = EndsOn
            ))
            .AddRow(InvoiceItemTotalRow);
        }

        /// <summary>
        /// Cash journal over all payments matching the filters. Columns are Date, Reference, Label,
        /// Paid By, Paid To, Debit, Credit and Balance; Debit and Credit sit at indexes 5 and 6,
        /// which PaymentTotalRow sums. An amount of -30 shows as Debit 30 and Credit 0, and 50
        /// shows as Debit 0 and Credit 50. A row added without a producer comes before the totals
        /// row.
        /// </summary>
        private void Add_CashJournal(DataExporter book)
        {
            book.Named(Lang.Cash_journal).Add(x => x
                .Add<PaymentModel>()
                .Named(Lang.Cash_journal)
                .Titled(Lang.Cash_journal)
                .SubTitled($"{_group?.FullName!} {Environment.NewLine} {_startOn.Humanize(_endsOn)}")
                .From(() => App.Get<PaymentClient>().All
                (
                    App.Settings.Account.SchoolId,
                    false,
                    e => e.SchoolId = App.Settings.Account.SchoolId,
                    e => e.BankAccountId = BankAccount?.Id,
                    e => e.CampaignId = CampaignId,
                    e => e.TrackId = TrackId,
                    e => e.GroupId = Group?.Id,
                    e => e.InvoiceItemId = InvoiceItem?.Id,
                    e => e.StudentId = StudentId,
                    e => e.StartOn = StartOn,
                    e => e.EndsOn = EndsOn
                ))
                .OnProgress(async controller =>
                {
                    // An error reported by the controller is shown first, then the form is closed.
                    if (controller.Error is { } error)
                    {
                        await App.ShowError((Exception)error);
                        App.CloseForm(this);
                    }
                })
                .AddRow()
                .AddRow(PaymentTotalRow)
                .Map(e => e
                    .Property<DateTime>(Lang.Date, v => v.CreatedOn)
                    .Property<string>(Lang.Reference_Number, v => v.Number)
                    .Property<string>(Lang.Label, v => v.Name)
                    .Property<string>(Lang.Paid_By, v => v.IsPaidBy)
                    .Property<string>(Lang.Paid_To, v => v.CreatedBy.FullName)
                    .Property<MoneyModel>(Lang.Debit, v => v.Amount < MoneyModel.Zero ? v.Amount < MoneyModel.Zero ? -v.Amount : MoneyModel.Zero : MoneyModel.Zero)
                    .Property<MoneyModel>(Lang.Credit_Finance, v => v.Amount > MoneyModel.Zero ? v.Amount > MoneyModel.Zero ? v.Amount : MoneyModel.Zero : MoneyModel.Zero)
                    .Property<MoneyModel>(Lang.Balance, (v, total) => total + v.Amount))
            );
        }

        /// <summary>
        /// Expense sheet built from the same payment query as the cash journal. Only payments with
        /// an amount below zero are kept, so every row has a Debit value and a zero Credit.
        /// </summary>
        private void Add_Expenses(DataExporter book)
        {
            book.Add<PaymentModel>(x => x.Named(Lang.Expenses).Titled(Lang.Expenses)
                .SubTitled($"{_group?.FullName!} {Environment.NewLine} {_startOn.Humanize(_endsOn)}")
                .From(() => App.Get<PaymentClient>().All
                    (
                        App.Settings.Account.SchoolId,
                        false,
                        e => e.SchoolId = App.Settings.Account.SchoolId,
                        e => e.BankAccountId = BankAccount?.Id,
                        e => e.CampaignId = CampaignId,
                        e => e.TrackId = TrackId,
                        e => e.GroupId = Group?.Id,
                        e => e.InvoiceItemId = InvoiceItem?.Id,
                        e => e.StudentId = StudentId,
                        e => e.StartOn = StartOn,
                        e => e.EndsOn = EndsOn
                        ).
                    Where(e => e.Amount.Value < decimal.Zero))
                .AddRow(PaymentTotalRow)
                .Map(e => e
                    .Property(Lang.Date, v => v.CreatedOn)
                    .Property(Lang.Reference_Number, v => v.Number)
                    .Property(Lang.Label, v => v.Name)
                    .Property(Lang.Paid_By, v => v.IsPaidBy)
                    .Property(Lang.Paid_To, v => v.CreatedBy.FullName)
                    .Property(Lang.Amount, v => v.AmountString)
                    .Property(Lang.Debit, v => v.Amount < MoneyModel.Zero ? v.Amount < MoneyModel.Zero ? -v.Amount : MoneyModel.Zero : MoneyModel.Zero)
                    .Property(Lang.Credit_Finance, v => v.Amount > MoneyModel.Zero ? v.Amount > MoneyModel.Zero ? v.Amount : MoneyModel.Zero : MoneyModel.Zero)
                    .Property(Lang.Balance, (v, total) => total + v.Amount))
                );
        }

        /// <summary>
        /// Totals row for payment sheets: the Paid To column gets the Total label, Debit and Credit
        /// sum the cells at indexes 5 and 6, and Balance is Credit minus Debit. Example: Debit 30
        /// and Credit 50 give a Balance of 20. Cells that are not MoneyModel count as zero.
        /// </summary>
        private object? PaymentTotalRow(string header, List<List<object?>> rowData)
        {
            try
            {
                MoneyModel Debit() => rowData.Sum(e => e[5] as MoneyModel ?? MoneyModel.Zero);
                MoneyModel Credit() => rowData.Sum(e => e[6] as MoneyModel ?? MoneyModel.Zero);

                return header switch
                {
                    _ when header == Lang.Paid_To => Lang.Total,
                    _ when header == Lang.Debit => Debit(),
                    _ when header == Lang.Credit_Finance => Credit(),
                    _ when header == Lang.Balance => Credit() - Debit(),
                    _ => default
                };
            }
            catch (Exception e)
            {
                // Errors are shown without awaiting and give a null cell.
                App.ShowError(e);
                return default;
            }
        }
    }
}
