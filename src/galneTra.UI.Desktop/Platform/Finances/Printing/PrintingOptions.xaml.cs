/*
 * A WPF dialog that lets the user pick a period, group and payment plan, then exports school-fee
 * reports as sheets of one workbook. The constructor fills the period list from the workspace's
 * terms plus preset ranges, and a throttled observer reloads the payment-plan list whenever the
 * group or the period changes. Each export button sets which sheets to build and calls
 * Export_Report. Every sheet queries the finance clients with the same filter set (school, account
 * book, campaign, track, group, plan, student, period), and total rows are computed from the
 * exported cell values.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Exports;
using galneTra.Academics.WPF.Exports.Export;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.Academics.ViewModels.Reports;
using System.Linq.Expressions;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Security;
using System.ComponentModel;
using MaterialDesignThemes.Wpf;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Constructs;
using Humanizer;
using static System.DateTime;

namespace galneTra.UI.Desktop.Platform.Finances.Printing;

/// <summary>
/// Interaction logic for PrintingOptions.xaml
/// </summary>
[ObservableObject]
public partial class PrintingOptions : IViewFor, IActivatableView
{
    /// <summary>
    /// Placeholder entry meaning every plan; it has an empty Id so queries are not narrowed to one
    /// invoice, and it stays first in the list after each reload.
    /// </summary>
    private static readonly InvoiceModel _defaultInvoice = new() {Name = R.All_Plans, Description = string.Empty, Id = Id.Empty};

    /// <summary>
    /// The view groups plan entries by Description, which the reload sets to the payment plan name,
    /// so plans appear under headings.
    /// </summary>
    [ObservableProperty]
    private CollectionViewSource _invoices = new()
    {
        GroupDescriptions = {new PropertyGroupDescription(nameof(InvoiceModel.Description))},
        Source = new ObservableCollection<InvoiceModel> {_defaultInvoice}
    };

    [ObservableProperty]
    private AccountBookModel? _accountBook;

    [ObservableProperty]
    private GroupModel? _group;

    [ObservableProperty]
    private InvoiceModel? _invoice;

    [ObservableProperty]
    private Id? _campaignId;

    [ObservableProperty]
    private Id? _studentId;

    [ObservableProperty]
    private Id? _trackId;

    [ObservableProperty]
    private DateTime? _startOn;

    [ObservableProperty]
    private DateTime? _endsOn;

    [ObservableProperty]
    private string? _subTitle;

    private bool _exportCashJournal = true;
    private bool _exportExpenses = true;
    private bool _exportInsolventStudents = true;
    private bool _exportPerGroupJournal = true;
    private bool _exportSolventStudents = true;

    /// <summary>
    /// All arguments are optional filters; the backing fields are assigned directly, so no change
    /// notification fires during construction.
    /// </summary>
    public PrintingOptions(AccountBookModel? accountBook = null, Id? campaignId = null, Id? trackId = null, Id? groupId = null, Id? studentId = null)
    {
        InitializeComponent();

        DataContext = this;

        _accountBook = accountBook;
        _campaignId = campaignId;
        _trackId = trackId;
        _studentId = studentId;
        // Group is never null after construction: a missing groupId becomes a group with Id.Empty,
        // which the reload treats as "no group".
        _group = new GroupModel {Id = groupId ?? Id.Empty};

        _subTitle = R.Select_a_time_range_and_download_a_report;

        // The account book's name is added to the subtitle only when it differs from the
        // workspace's current account book.
        if (accountBook is not null && accountBook.Id != App.Settings.Workspace.AccountBookId)
        {
            _subTitle = $"{R.Select_a_time_range_and_download_a_report} {R.or_personal_account} '{accountBook.Name}'";
        }

        // The list starts with a null/null pair labelled all-time, so start and end filters are
        // left unset for that choice.
        _terms.ItemsSource = new ObservableDictionary<object, string> {{new KeyValue<DateTime?, DateTime?>(null, null), Lang.All_time}};
        // Each term from the organization is added with its start and end converted to local time;
        // the completion callback then appends the preset ranges after all terms.
        App.Run(() => App.Get<galneTra.App.Sdk.Campaigns.TermClient>().Query(e => e.OrganizationId = App.Settings.Workspace.Id),
            item => _terms.ItemsSource.Add(new KeyValue<DateTime?, DateTime?>(((TermUpdateForm)item).StartOn.LocalDateTime(), ((TermUpdateForm)item).EndsOn.LocalDateTime()), item.Name), () =>
            {
                // Now is read once so every preset range uses the same instant.
                var now = Now;
                var firstOfMonth = new DateTime(now.Year, now.Month, 1);

                _terms.ItemsSource.Add(new KeyValue<DateTime?, DateTime?>(new DateTime(now.Year, 1, 1), now), string.Format(R.All_of__0_, now.Year).Sentencize());
                // Presets cover the three previous months; on 15 May, firstOfMonth is 1 May, so
                // this line gives 1 February up to EndOfMonth of that date, and the next two give
                // March and April.
                _terms.ItemsSource.Add(new KeyValue<DateTime?, DateTime?>(firstOfMonth.AddMonths(-3), firstOfMonth.AddMonths(-3).EndOfMonth()), string.Format(R.The_month_of__0_MMMM_, firstOfMonth.AddMonths(-3)).Sentencize());
                _terms.ItemsSource.Add(new KeyValue<DateTime?, DateTime?>(firstOfMonth.AddMonths(-2), firstOfMonth.AddMonths(-2).EndOfMonth()), string.Format(R.The_month_of__0_MMMM_, firstOfMonth.AddMonths(-2)).Sentencize());
                _terms.ItemsSource.Add(new KeyValue<DateTime?, DateTime?>(firstOfMonth.AddMonths(-1), firstOfMonth.AddMonths(-1).EndOfMonth()), string.Format(R.The_month_of__0_MMMM_, firstOfMonth.AddMonths(-1)).Sentencize());
                // The current month and the current day both end at the present moment rather than
                // at midnight.
                _terms.ItemsSource.Add(new KeyValue<DateTime?, DateTime?>(firstOfMonth, now), string.Format(R.The_month_of__0_MMMM_, firstOfMonth).Sentencize());
                _terms.ItemsSource.Add(new KeyValue<DateTime?, DateTime?>(now.LastMonday().AddDays(-7), now.LastMonday().AddDays(-1)), R.Last_week);
                _terms.ItemsSource.Add(new KeyValue<DateTime?, DateTime?>(now.LastMonday(), now), R.This_week);
                _terms.ItemsSource.Add(new KeyValue<DateTime?, DateTime?>(now.AddDays(-1).Date, now.Date), Lang.Yesterday);
                _terms.ItemsSource.Add(new KeyValue<DateTime?, DateTime?>(new DateTime(now.Year, now.Month, now.Day), now), Lang.Today);

                (_startOn, _endsOn) = (KeyValue<DateTime?, DateTime?>)_terms.ItemsSource.First().Key;
            });

        // Throttle waits until the three values are unchanged for 500 ms, DistinctUntilChanged
        // drops a repeated tuple, and ObserveOn moves the handler to the UI thread because it
        // edits a bound collection.
        this.WhenAnyValue(e => e.Group, e => e.StartOn, e => e.EndsOn)
            .Throttle(TimeSpan.FromMilliseconds(500)).DistinctUntilChanged().ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(group =>
            {
                // The selected plan's id is kept so the same plan can be reselected once the list
                // is rebuilt.
                var previousItemId = _invoice?.Id;

                ((IList)_invoices.Source).Clear();
                ((IList)_invoices.Source).Add(_defaultInvoice);

                // With no group, only the placeholder remains; the selection falls back to it only
                // when the previous id counts as empty under IsEmpty.
                if (group.Item1 == null || group.Item1.Id.IsEmpty)
                {
                    if (previousItemId.IsEmpty())
                        _invoice = _defaultInvoice;
                    return;
                }

                // Plans are queried for the school, campaign and group; each one is added with
                // Description set to its payment plan name so the view groups it.
                App.Run(() => App.Get<galneTra.App.Sdk.Finances.InvoiceClient>().Query(e =>
                    {
                        e.SchoolId = App.Settings.Workspace.SchoolId;
                        e.CampaignId = _campaignId;
                        e.GroupId = _group?.Id;
                    }),
                    item => ((IList)_invoices.Source).Add(item with {Description = item.PaymentPlanName}),
                    () => _invoice = ((IList<InvoiceModel>)_invoices.Source).FirstOrDefault(e => e.Id == previousItemId) ?? _defaultInvoice);
            });
    }

    /// <summary>
    /// The view is its own view model; the setter ignores assignments.
    /// </summary>
    public object? ViewModel
    {
        get => this;
        set { }
    }

    /// <summary>
    /// Each period entry's key is a start/end pair, deconstructed into the two properties, which in
    /// turn triggers the plan reload.
    /// </summary>
    private void _terms_OnSelectionChanged(object sender, EventArgs e) => (StartOn, EndsOn) = (KeyValue<DateTime?, DateTime?>)_terms.SelectedValue;

    /// <summary>
    /// Each single-report button clears the other four flags so only one sheet set is built;
    /// Export_All sets all five.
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
    /// Sheets are added in a fixed order: per-group journals, solvent, insolvent, cash journal,
    /// expenses; only the per-group step is awaited because it enumerates groups asynchronously.
    /// </summary>
    private async void Export_Report()
        => await App.Export(exporter =>
            exporter.Named(R.School_fees_report).Add(async book =>
            {
                // The disposable from Wait is held until every requested sheet has been added; on
                // an exception the dialog closes before the error is shown.
                using (book.Wait())
                    try
                    {
                        if (_exportPerGroupJournal)
                            await Add_PerGroupJournal(book);

                        if (_exportSolventStudents)
                            Add_SolventStudents(book);

                        if (_exportInsolventStudents)
                            Add_InsolventStudents(book);

                        if (_exportCashJournal)
                            Add_CashJournal(book);

                        if (_exportExpenses)
                            Add_Expenses(book);
                    }
                    catch (Exception ex)
                    {
                        App.CloseForm(this);
                        await App.ShowError(ex);
                    }
            }));

    #region Exports

    /// <summary>
    /// Column order matters to InvoiceTotalRow, which reads index 3 as Amount and index 4 as Paid
    /// from this list.
    /// </summary>
    private void InvoicePropertyMapper(ExportDefinition<InvoiceModel>.ExportPropertyBuilder e) =>
        e.Property(Lang.Name, v => v.AccountBookName)
            .Property(R.Group, v => v.Academics.Group)
            .Property(R.Label, v => v.Academics.BillingPlan)
            .Property(R.Amount, v => v.Amount)
            .Property(Lang.Paid, v => v.AmountPaid)
            .Property(Lang.Balance, v => v.AmountDue)
            .Property(R.Advancement, v => $"{v.Advancement:P2}");

    /// <summary>
    /// Called per header to build the total row; headers not matched yield null, leaving that cell
    /// blank.
    /// </summary>
    private object? InvoiceTotalRow(string header, List<List<object?>> rowData)
    {
        try
        {
            // Totals are lambdas so they are summed only for the headers that need them; non-money
            // cells count as zero.
            var amountRowTotal = () => rowData.Sum(e => e[3] as MoneyModel ?? MoneyModel.Zero);
            var paidRowTotal = () => rowData.Sum(e => e[4] as MoneyModel ?? MoneyModel.Zero);

            if (header == R.BillingPlan)
                return Lang.Total;

            if (header == R.Amount)
                return amountRowTotal();

            if (header == Lang.Paid)
                return paidRowTotal();

            if (header == Lang.Balance)
                return amountRowTotal() - paidRowTotal();

            // Amount 200 and paid 50 give 0.25, formatted with P2 as a percentage with two
            // decimals; a zero amount gives zero instead of dividing by zero.
            if (header == R.Advancement)
                return (amountRowTotal().Value == decimal.Zero ? decimal.Zero : (paidRowTotal().Value / amountRowTotal().Value)).ToString("P2");

            return null;
        }
        catch (Exception ex)
        {
            // The error display is not awaited here, and null keeps the row building.
            App.ShowError(ex);
            return null;
        }
    }

    /// <summary>
    /// One sheet per group matching the filters, named by the group's Number.
    /// </summary>
    private async Task Add_PerGroupJournal(DataExporter book)
    {
        await foreach (var item in App.Get<galneTra.App.Sdk.Branches.GroupClient>().By(e =>
                       {
                           e.SchoolId = App.Settings.Workspace.SchoolId;
                           e.AccountBookId = AccountBook?.Id;
                           e.CampaignId = CampaignId;
                           e.TrackId = TrackId;
                           e.GroupId = Group?.Id;
                           e.InvoiceId = Invoice?.Id;
                           e.StudentId = StudentId;
                           e.StartOn = StartOn;
                           e.EndsOn = EndsOn;
                       }))
        {
            book.Add<InvoiceModel>().Named(item.Number).Map(InvoicePropertyMapper)
                .From(() => App.Get<galneTra.App.Sdk.Finances.FinanceClient>().ByStudents(false, false, e =>
                {
                    e.SchoolId = App.Settings.Workspace.SchoolId;
                    e.AccountBookId = AccountBook?.Id;
                    e.CampaignId = CampaignId;
                    e.TrackId = TrackId;
                    // Each sheet's rows use the enumerated group's id instead of the selected
                    // group.
                    e.GroupId = item.Id;
                    e.InvoiceId = Invoice?.Id;
                    e.StudentId = StudentId;
                    e.StartOn = StartOn;
                    e.EndsOn = EndsOn;
                }))
                .AddRow(InvoiceTotalRow);
        }
    }

    /// <summary>
    /// The solvent sheet passes (false, true) to ByStudents, the insolvent one (true, false), the
    /// per-group one (false, false); the subtitle describes the period through Humanize.
    /// </summary>
    private void Add_SolventStudents(DataExporter book) =>
        book.Add<InvoiceModel>().Named(R.All_Solvent_Students).SubTitled(StartOn.Humanize(EndsOn)).Map(InvoicePropertyMapper)
            .From(() => App.Get<galneTra.App.Sdk.Finances.FinanceClient>().ByStudents(false, true, e =>
            {
                e.SchoolId = App.Settings.Workspace.SchoolId;
                e.AccountBookId = AccountBook?.Id;
                e.CampaignId = CampaignId;
                e.TrackId = TrackId;
                e.GroupId = Group?.Id;
                e.InvoiceId = Invoice?.Id;
                e.StudentId = StudentId;
            }))
            .AddRow(InvoiceTotalRow);

    private void Add_InsolventStudents(DataExporter book) =>
        book.Add<InvoiceModel>().Named(R.All_Insolvent_Students).SubTitled(StartOn.Humanize(EndsOn)).Map(InvoicePropertyMapper)
            .From(() => App.Get<galneTra.App.Sdk.Finances.FinanceClient>().ByStudents(true, false, e =>
            {
                e.SchoolId = App.Settings.Workspace.SchoolId;
                e.AccountBookId = AccountBook?.Id;
                e.CampaignId = CampaignId;
                e.TrackId = TrackId;
                e.GroupId = Group?.Id;
                e.InvoiceId = Invoice?.Id;
                e.StudentId = StudentId;
            }))
            .AddRow(InvoiceTotalRow);

    /// <summary>
    /// The cash journal lists payments filtered like the other sheets, followed by an empty row and
    /// then the total row.
    /// </summary>
    private void Add_CashJournal(DataExporter book)
        => book.Named(R.Cash_journal).Add(x =>
            x.Add<PaymentModel>().Named(R.Cash_journal).Titled(R.Cash_journal).SubTitled(
                    $"{Group?.FullName} {Environment.NewLine} {StartOn.Humanize(EndsOn)}")
                .From(() => App.Get<galneTra.App.Sdk.Finances.PaymentClient>().All(false, e =>
                    {
                        e.SchoolId = App.Settings.Workspace.SchoolId;
                        e.AccountBookId = AccountBook?.Id;
                        e.CampaignId = CampaignId;
                        e.TrackId = TrackId;
                        e.GroupId = Group?.Id;
                        e.InvoiceId = Invoice?.Id;
                        e.StudentId = StudentId;
                        e.StartOn = StartOn;
                        e.EndsOn = EndsOn;
                    })).OnProgress(async controller =>
                {
                    // A loading error closes the dialog after the error is shown.
                    if (controller.Error is not null)
                    {
                        await App.ShowError(controller.Error);
                        App.CloseForm(this);
                    }
                })
                .AddRow()
                .AddRow(PaymentTotalRow).Map(e => e.Property(Lang.Date, v => v.CreatedOn)
                    .Property(R.Reference_Number, v => v.Number)
                    .Property(R.Label, v => v.Name)
                    .Property(R.Paid_By, v => v.IsPaidBy)
                    .Property(R.Paid_To, v => v.CreatedByName)
                    .Property(R.Debit, v => v.Amount < MoneyModel.Zero ? -v.Amount : null)
                    .Property(R.Credit_Finance, v => v.Amount > MoneyModel.Zero ? v.Amount : null)
                    .Property<MoneyModel?>(Lang.Balance, (v, total) => total + v.Amount))
        );

    /// <summary>
    /// The expenses sheet keeps only payments with a negative amount.
    /// </summary>
    private void Add_Expenses(DataExporter book)
        => book.Add<PaymentModel>(x =>
            x.Named(R.Expenses).Titled(R.Expenses).SubTitled(
                    $"{Group?.FullName} {Environment.NewLine} {StartOn.Humanize(EndsOn)}")
                .From(() => App.Get<galneTra.App.Sdk.Finances.PaymentClient>().All(false, e =>
                    {
                        e.SchoolId = App.Settings.Workspace.SchoolId;
                        e.AccountBookId = AccountBook?.Id;
                        e.CampaignId = CampaignId;
                        e.TrackId = TrackId;
                        e.GroupId = Group?.Id;
                        e.InvoiceId = Invoice?.Id;
                        e.StudentId = StudentId;
                        e.StartOn = StartOn;
                        e.EndsOn = EndsOn;
                    }).Where(e => e.Amount.Value < decimal.Zero)).AddRow(PaymentTotalRow).Map(e =>
                    e.Property(Lang.Date, v => v.CreatedOn)
                        .Property(R.Reference_Number, v => v.Number)
                        .Property(R.Label, v => v.Name)
                        .Property(R.Paid_By, v => v.IsPaidBy)
                        .Property(R.Paid_To, v => v.CreatedByName)
                        .Property(R.Amount, v => v.AmountString)
                        .Property(R.Debit, v => v.Amount < MoneyModel.Zero ? -v.Amount : null)
                        .Property(R.Credit_Finance, v => v.Amount > MoneyModel.Zero ? v.Amount : null)
                        .Property<MoneyModel?>(Lang.Balance, (v, total) => total + v.Amount))
        );

    /// <summary>
    /// Reads index 5 as Debit and 6 as Credit, the positions of those columns in the cash journal
    /// mapping.
    /// </summary>
    private object? PaymentTotalRow(string header, List<List<object?>> rowData)
    {
        try
        {
            var debitRowTotal = () => rowData.Sum(e => e[5] as MoneyModel ?? MoneyModel.Zero);
            var creditRowTotal = () => rowData.Sum(e => e[6] as MoneyModel ?? MoneyModel.Zero);

            // The Total label goes in the Paid_To column, just before the money columns.
            if (header == R.Paid_To)
                return Lang.Total;

            if (header == R.Debit)
                return debitRowTotal();

            if (header == R.Credit_Finance)
                return creditRowTotal();

            // Balance is credits minus debits; credits 500 and debits 120 give 380.
            if (header == Lang.Balance)
                return creditRowTotal() - debitRowTotal();
            return null;
        }
        catch (Exception ex)
        {
            App.ShowError(ex);
            return null;
        }
    }

    #endregion
}
