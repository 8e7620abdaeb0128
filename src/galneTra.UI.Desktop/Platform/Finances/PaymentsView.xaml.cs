/*
 * Code-behind for a student's payments screen: it lists invoices and their payments, and lets the
 * user add, delete, print and export them. The view model is created only once the view is first
 * shown and is seeded with the student id held in a field. Each command reads its invoice or
 * payment from the data context of the clicked element or of that element's parent. Commands that
 * change data then reload the view model and raise OnChange with the student id. Reports and
 * exports go through App dialogs and service clients fetched with App.Get.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.WPF.Exports;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Finance;
using galneTra.UI.Desktop.Platform.Data;
using galneTra.UI.Desktop.Platform.Documents;
using galneTra.UI.Desktop.Platform.Finances.Crud;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using MaterialForms.Tasks;
using ReactiveUI;
using EventArgs = galneTra.UI.Desktop.Shared.Extensions.EventArgs<galneTra.Platform.Standard.Models.Identifier.Id?>;

namespace galneTra.UI.Desktop.Platform.Finances;

public partial class PaymentsView : IViewFor<PaymentsViewModel>, IRefresh
{
    /// <summary>
    /// Becomes true the first time the visibility handler runs while the view is visible; after
    /// that the handler does nothing, so the view model is built at most once after the view is
    /// shown.
    /// </summary>
    private bool _isReady;

    public PaymentsView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView<PaymentsView>(this);
        // Keeps the ViewModel dependency property in step with whatever DataContext is assigned,
        // including the one set below.
        DataContextChanged += (_, _) => ViewModel = DataContext as PaymentsViewModel;
        IsVisibleChanged += (_, _) =>
        {
            if (_isReady)
                return;

            // If the view is not visible yet, the flag stays false, so a later visibility change
            // builds another view model and replaces this one.
            if (IsVisible)
                _isReady = true;

            // The view model is seeded from the field because StudentId may have been set before
            // any view model existed. Once it has loaded, the first item of the tree is expanded.
            DataContext = new PaymentsViewModel { StudentId = _studentId };
            ((PaymentsViewModel)DataContext).OnLoaded += (_, _) => TreeViewHelper.OpenFirstItem(_main_three);
        };
    }

    /// <summary>
    /// Holds the last non-null StudentId so it can be given to the view model when that is created
    /// later.
    /// </summary>
    private Id _studentId;
    public Id? StudentId
    {
        // Prefers the view model's value and falls back to the stored field while no view model
        // exists.
        get => ViewModel?.StudentId ?? _studentId;
        set
        {
            // Null assignments are ignored, so the current student cannot be cleared through this
            // property.
            if (value is null)
                return;

            _studentId = value.Value;
            if (ViewModel is not null)
                ViewModel.StudentId = value;
        }
    }

    /// <summary>
    /// Raised after a command adds or deletes data, so a container can refresh its own state for
    /// the same student.
    /// </summary>
    public event EventHandler<EventArgs?>? OnChange;

    #region Commands

    private async void AddInstall_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<PaymentsView>(this);
        // The button sits inside a container bound to an invoice, so the invoice comes from the
        // parent's DataContext rather than the button's own.
        if (((FrameworkElement)((FrameworkElement)sender).Parent).DataContext is not InvoiceModel model)
            return;

        // A cancelled form leaves the list alone. Otherwise the payment is reloaded and OnChange
        // is raised. An unknown student is passed as Id.Empty.
        await App.ShowForm(
            new AddPayment(invoiceId: model.Id, studentId: StudentId ?? Id.Empty),
            args =>
            {
                if (args.IsCancelled)
                    return;

                Refresh();
                OnChange?.Invoke(this, new EventArgs(StudentId));
            });
    }

    private async void Delete_Fees_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<PaymentsView>(this);
        if (((FrameworkElement)((FrameworkElement)sender).Parent).DataContext is not InvoiceModel invoice)
            return;

        await App.Get<InvoiceClient>()
            .DeleteByIdAsync(invoice.Id)
            .ShowResult();

        // Runs whatever the delete returned, so the list is reloaded after a failed delete as
        // well.
        Refresh();
        OnChange?.Invoke(this, new EventArgs(StudentId));
    }

    private async void Delete_Install_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<PaymentsView>(this);
        if (((FrameworkElement)((FrameworkElement)sender).Parent).DataContext is not PaymentModel payment)
            return;

        await App.Get<PaymentClient>()
            .DeleteByIdAsync(payment.Id)
            .ShowResult();

        Refresh();
        OnChange?.Invoke(this, new EventArgs(StudentId));
    }

    private void Print_Payment_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<PaymentsView>(this);
        // Unlike the delete handlers, the print handlers read the DataContext of the sender
        // itself.
        if (((FrameworkElement)sender).DataContext is not PaymentModel payment)
            return;

        PrintReceipt(null, (long?)payment.Id, payment.Name, payment.Number);
    }

    private void Payment_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // A left double-click prints the payment's receipt. The missing routed-event argument is
        // passed as null because the print handler never reads it.
        if (e.ChangedButton is MouseButton.Left && e.ClickCount == 2)
            Print_Payment_OnClick(sender, null);
    }

    private void Print_Invoice_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<PaymentsView>(this);
        if (((FrameworkElement)sender).DataContext is not InvoiceModel invoice)
            return;

        // Only the invoice id is given, so the receipt covers the whole invoice.
        PrintReceipt((long?)invoice.Id, null, invoice.Name, invoice.Number);
    }

    /// <summary>
    /// Exactly one of invoiceId and paymentId is set by the callers. Each filter, including the
    /// student id field, is applied as its own query setter.
    /// </summary>
    private async void PrintReceipt(long? invoiceId, long? paymentId, string name, string number)
    {
        WpfLogger.TrackClick<PaymentsView>(this);
        try
        {
            // Errors raised while building or showing the report are caught here and shown in an
            // error dialog.
            await App.ShowForm(() => new ReportViewer(
                "Invoice.Receipt",
                R.Export_to_PDF,
                $"{Lang.Invoice} {name} {number}",
                query => query.StudentId = _studentId,
                query => query.InvoiceId = invoiceId,
                query => query.PaymentId = paymentId));
        }
        catch (Exception e)
        {
            await App.ShowError(e);
        }
    }

    private async void AddStudentInvoiceOnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<PaymentsView>(this);
        // With no student there is no account book to attach an invoice to, so the click does
        // nothing.
        if (_studentId.IsEmpty)
            return;

        // The student is loaded only to find the account book that the new invoice belongs to.
        var student = await App
            .Get<StudentClient>()
            .ByIdAsync(_studentId);

        var accountBookId = student.AccountBookId;
        await App.ShowForm(
            new AddInvoice(accountBookId: accountBookId),
            args =>
            {
                if (args.IsCancelled)
                    return;

                Refresh();
                OnChange?.Invoke(this, new EventArgs(_studentId));
            });
    }

    private void Excel_Student_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<PaymentsView>(this);
        // The invoice list, current school and student are fetched together behind a progress
        // dialog. The callback returns to the UI thread to show the export form.
        App.ShowProgress(
            App.Get<InvoiceClient>().ByStudent(_studentId)
                .And(App.Get<SchoolClient>().ByIdAsync(App.Settings.Workspace.SchoolId),
                    App.Get<StudentClient>().ByIdAsync(_studentId)),
            (results, _) => Dispatcher.InvokeAsync(async () =>
            {
                var (invoices, school, student) = results;
                // Stops early if no invoice has any installment, since the export would be empty.
                if (!invoices.SelectMany(f => f.Installments).Any())
                {
                    App.ShowAlert(R.No_record_found_);
                    return;
                }

                // Invoices are sorted by due date before flattening. For example, invoice A due in
                // January with two installments and invoice B due in March with one give rows A1,
                // A2, B1.
                var installments = invoices
                    .OrderBy(e => e.DueOn)
                    .SelectMany(e => e.Installments)
                    .ToList();

                await App.ShowForm(new ExportTo(exporter =>
                    exporter.Named(string.Format(R.All_Payments_By__0__As_Of__1_f_, student?.Account.FullName, DateTime.Now))
                        .WithData(x =>
                        {
                            // The school is passed to the exporter as extra data next to the rows.
                            x.Add(school);
                        })
                        .Add<PaymentModel>(data =>
                            data.WithMax(installments.Count).From(() => installments.ToAsyncEnumerable()).Map(m =>
                                m.Property<string>(R.Reference_Number, e => e.Number)
                                    .Property<DateTime>(Lang.Date, e => e.CreatedOn)
                                    .Property(R.Label, e => invoices.FirstOrDefault(v => v.Id == e.InvoiceId).Name)
                                    .Property<string>(R.Paid_By, e => e.IsPaidBy)
                                    .Property(R.Paid_To, e => e.CreatedByName)
                                    .Property(R.Amount, e => e.Amount.FormattedValue)
                            ))));
            }), message: R.Exporting_to_excel_file___);
    }

    private async void Print_Student_Statement_OnClick(object sender, RoutedEventArgs a)
    {
        try
        {
            WpfLogger.TrackClick<PaymentsView>(this);
            // Both the statement and the paperwork actions need a student id, so they alert and
            // stop when it is empty.
            if (_studentId.IsEmpty)
            {
                App.ShowAlert(R.No_student_found_);
                return;
            }

            await App.ShowForm(() => new ReportViewer(
                "Finance.StudentAccountStatement",
                R.Student_Account_Statement,
                string.Empty,
                e => e.StudentId = _studentId));
        }
        catch (Exception e)
        {
            await App.ShowError(e);
        }
    }

    private void Attribute_TuitionReminder_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick<PaymentsView>(this);
        if (_studentId.IsEmpty)
        {
            App.ShowAlert(R.No_student_found_);
            return;
        }

        // The student is loaded first, then wrapped in an EnrollmentLevel, because the paperwork
        // printers take that type.
        App.Run(
            () => App.Get<StudentClient>().ByIdAsync(_studentId),
            async student => await Paperwork.PrintTuitionReminder(new EnrollmentLevel { Student = student }));
    }

    private void Attribute_CertificateOfAllFeesPaid_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick<PaymentsView>(this);
        if (_studentId.IsEmpty)
        {
            App.ShowAlert(R.No_student_found_);
            return;
        }

        App.Run(
            () => App.Get<StudentClient>().ByIdAsync(_studentId),
            async student => await Paperwork.PrintCertificateOfAllFeesPaid(new EnrollmentLevel { Student = student }));
    }
    #endregion

    /// <summary>
    /// Reloads only through the view model. Before the view is first shown there is none, and the
    /// call does nothing.
    /// </summary>
    public void Refresh() => ViewModel?.Refresh();

    #region ViewModel

    /// <summary>
    /// ReactiveUI's untyped access. It casts to PaymentsViewModel, so assigning any other type
    /// throws.
    /// </summary>
    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (PaymentsViewModel)value;
    }

    public PaymentsViewModel ViewModel
    {
        get => (PaymentsViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    /// <summary>
    /// Registered as a dependency property so XAML bindings and ReactiveUI can observe changes to
    /// the view model.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register("ViewModel", typeof(PaymentsViewModel), typeof(PaymentsView));

    #endregion
}
