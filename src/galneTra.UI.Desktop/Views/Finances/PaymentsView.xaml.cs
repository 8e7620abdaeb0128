/*
 * Drives a student's fee tree: invoice items with their payments beneath them, plus the buttons
 * and context menus around it. The view model is created only once the view first becomes visible,
 * and it takes the student id stored until then. After that, the StudentId setter passes new ids
 * straight to it. Row handlers find the clicked item through the sender's parent DataContext, call
 * a client, then refresh the view model and raise OnChange. The print and export handlers pass
 * several fetches to App.Run or App.ShowProgress, then build a PDF viewer or an export form from
 * the combined results.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Admissions.Enrollments;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Finances.InvoiceItems.Forms;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.Platform.WPF.Export.Pdf.Economat;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.Extensions.Middlewares;
using galneTra.UI.Desktop.Views.Data;
using galneTra.UI.Desktop.Views.Documents;
using ReactiveUI;
using EventArgs = System.EventArgs;

namespace galneTra.UI.Desktop.Views.Finances;

/// <summary>
///     Interaction logic for PaymentsView.xaml
/// </summary>
public partial class PaymentsView : UserControl, IViewFor<PaymentsViewModel>, IRefresh
{
    /// <summary>
    /// Backing store for ViewModel, so the value can be set through WPF as well as through the
    /// IViewFor members at the end.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(PaymentsViewModel), typeof(PaymentsView));

    private bool _isReady;

    /// <summary>
    /// Holds the id given to StudentId before any view model exists; the IsEmpty checks below treat
    /// the default value as "no student".
    /// </summary>
    private Id _studentId;

    public PaymentsView()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        // Keeps ViewModel in step with DataContext; any DataContext that is not a
        // PaymentsViewModel leaves ViewModel null.
        DataContextChanged += (_, _) => { ViewModel = DataContext as PaymentsViewModel; };

        // Only the first change to visible sets _isReady; every later change returns early, so the
        // view model built here is kept for the life of the view.
        IsVisibleChanged += (_, _) =>
        {
            if (_isReady) return;
            if (IsVisible)
                _isReady = true;
            // Uses the id stored so far, so StudentId should be set before the view first shows,
            // or set again afterwards so the setter forwards it.
            DataContext = new PaymentsViewModel { StudentId = _studentId };
        };
    }

    /// <summary>
    /// The getter prefers the view model's id; the setter ignores null, so an id once set cannot be
    /// cleared through this property.
    /// </summary>
    public Id? StudentId
    {
        get => ViewModel?.StudentId ?? _studentId;
        set
        {
            if (value == null) return;

            _studentId = value.Value;
            if (ViewModel != null) ViewModel.StudentId = value;
        }
    }
    
    /// <summary>
    /// Raised with the current student id after every add or delete path below, once the list has
    /// been refreshed.
    /// </summary>
    public event EventHandler<Extensions.EventArgs<Id?>>? OnChange;

    private async void AddInstall_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // For the "+" button the parent is the row's StackPanel, whose DataContext is the invoice
        // item; any other DataContext makes the handler return silently.
        if (((FrameworkElement)sender).Parent is not FrameworkElement
            {
                DataContext: InvoiceItemModel detail
            }) return;
        // Falls back to Id.Empty when no student id is known; a cancelled form skips both the
        // refresh and OnChange.
        await App.ShowForm(new AddInstallment(detail.Id, StudentId ?? Id.Empty), args =>
        {
            if (args.IsCancelled) return;
            Refresh();
            OnChange?.Invoke(this, new Extensions.EventArgs<Id?>(StudentId));
        });
    }

    private async void Delete_Fees_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // Here the sender is a MenuItem, so its parent is the ContextMenu, which inherits the
        // DataContext of the row it was opened on.
        if (((FrameworkElement)sender).Parent is not FrameworkElement
            {
                DataContext: InvoiceItemModel detail
            }) return;
        await MessagingHandler.ShowConfirmation(
            App.Get<InvoiceItemClient>().DeleteByIdAsync(detail.Id));
        // Runs after the confirmation completes, whatever the user answered, so the tree always
        // reloads.
        Refresh();
        OnChange?.Invoke(this, new Extensions.EventArgs<Id?>(StudentId));
    }

    private async void Delete_Install_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        if (((FrameworkElement)sender).Parent is not FrameworkElement
            {
                DataContext: PaymentModel detail
            }) return;
        await MessagingHandler.ShowConfirmation(
            App.Get<PaymentClient>().DeleteByIdAsync(detail.Id));
        Refresh();
        OnChange?.Invoke(this, new Extensions.EventArgs<Id?>(StudentId));
    }

    private async void Print_Payment_OnClick(object sender, RoutedEventArgs a)
    {
        try
        {
            Tracky.TrackClick(this);
            if (((FrameworkElement)sender).Parent is not FrameworkElement
                {
                    DataContext: InvoiceItemModel item
                }) return;

            // An item with no payments has nothing to invoice, so the user gets an alert naming
            // the item instead.
            if (!item.Installments.Any())
            {
                App.ShowAlert(string.Format(Lang.No_payment_found_for__0__, item.Name));
                return;
            }


            // Four fetches (the plan's invoice filtered to this student, the signed-in staff
            // member, the school and its logo) feed one continuation. It receives their results as
            // a tuple in the same order.
            App.Run(
                () =>
                    App.Get<BillingPlanClient>().Invoice(e =>
                    {
                        e.BillingPlanId = item.PlanId;
                    },
                        e => { e.StudentId = _studentId; }),
                () => App.Get<StaffClient>().ByIdAsync(App.Settings.Account.StaffId),
                () => App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId),
                () => App.Get<FileClient>().Download(App.Settings.Account.Schools
                    .First(v => v.Id == App.Settings.Account.SchoolId).LogoId),
                async result =>
                {
                    var (billing, staff, school, logo) = result;
                    // The invoice comes back without the issuing staff member, so it is attached
                    // before the builder uses it.
                    billing.Staff = staff;
                    await App.ShowForm(() =>
                        new PdfViewer(App.Get<InvoiceBuilder>()
                            .With(billing)
                            .With(school)
                            .With(logo), Lang.Export_to_PDF, Lang.Invoice), isPopup: true);
                });
        }
        catch (Exception e)
        {
            await App.ShowError(e);
        }
    }

    private async void AddStudentInvoiceItemOnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // Without a student there is nobody to bill, so the click does nothing.
        if (_studentId.IsEmpty) return;

        Id studentId = _studentId;
        await App.ShowForm(new AddInvoiceItem(studentId: studentId), args =>
        {
            if (args.IsCancelled) return;
            Refresh();
            OnChange?.Invoke(this, new Extensions.EventArgs<Id?>(_studentId));
        });
    }

    private void Excel_Student_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // The invoice-item query, school and student are chained with And, and the callback
        // receives their three results in that order.
        App.ShowProgress(
        App.Get<InvoiceItemClient>().Query(_studentId, e => { e.StudentId = _studentId; })
        .And(
            App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId),
            App.Get<StudentClient>().ByIdAsync(_studentId)
        ),
        (results, _) =>
        {
            var (invoiceItems, school, student) = results;
            // The progress callback may not run on the UI thread, so the dialog work is sent
            // through the Dispatcher.
            Dispatcher.InvokeAsync(async () =>
            {
                if (!invoiceItems.SelectMany(f => f.Installments).Any())
                {
                    App.ShowAlert(Lang.No_record_found_);
                    return;
                }
                // Payments are grouped by their item's due date, keeping each item's own order.
                // For example, an item due in March with payments p1 and p2 and one due in January
                // with p3 give p3, p1, p2.
                var installments = invoiceItems.OrderBy(e => e.DueOn).SelectMany(e => e.Installments).ToList();
                await App.ShowForm(new ExportTo(exporter =>
                {
                    // The file name combines the student's full name with the current time.
                    exporter.Named(string.Format(Lang.All_Payments_By__0__As_Of__1_f_, student?.Account.FullName, DateTime.Now))
                        .WithData(x => { x.Add(school); })
                        .Add<PaymentModel>(data =>
                        {
                            data.WithMax(installments.Count())
                                .From(() => installments.ToAsyncEnumerable())
                                .Map(e => e.Property(Lang.Reference_Number, e => e.Number)
                                    .Property(Lang.Date, e => e.CreatedOn)
                                    .Property(Lang.Label,
                                        e => invoiceItems.FirstOrDefault(v => v.Id == e.ItemId)!.Name)
                                    .Property(Lang.Paid_By, e => e.IsPaidBy)
                                    .Property(Lang.Paid_To, e => e.CreatedBy.FullName)
                                    .Property(Lang.Amount, e => e.Amount.FormattedValue)
                                );
                        });
                }));
            });
        }, null, Lang.Exporting_to_excel_file___);
    }

    private async void Print_Student_Statement_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            Tracky.TrackClick(this);
            // A statement needs a student, so an empty id gives an alert before any fetch.
            if (_studentId.IsEmpty)
            {
                App.ShowAlert(Lang.No_student_found_);
                return;
            }

            // The statement and the school logo are fetched together; the viewer is built only
            // when both are available.
            App.Run(
                () => App.Get<FinanceClient>().StatementByStudent(_studentId),
                () => App.Get<FileClient>().Download(App.Settings.Account.Schools
                    .First(v => v.Id == App.Settings.Account.SchoolId).LogoId),
                async result =>
                {
                    var (statement, logo) = result;
                    await App.ShowForm(() =>
                        new PdfViewer(App.Get<StudentAccountStatementPdfBuilder>()
                            .With(statement)
                            .With(logo), Lang.Export_to_PDF, Lang.Financial_statement_saved_successfully_), isPopup: true);
                });
        }
        catch (Exception ex)
        {
            await App.ShowError(ex);
        }
    }

    private void Attribute_TuitionReminder_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        if (_studentId.IsEmpty)
        {
            App.ShowAlert(Lang.No_student_found_);
            return;
        }
        // The reminder is built from an EnrollmentLevel that has only its Student set from the
        // fetched student.
        App.Run(
            () => App.Get<StudentClient>().ByIdAsync(_studentId),
            async student => await Paperwork.PrintTuitionReminder(new EnrollmentLevel { Student = student })
        );
    }

    private void Attribute_CertificateOfAllFeesPaid_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        if (_studentId.IsEmpty)
        {
            App.ShowAlert(Lang.No_student_found_);
            return;
        }
        App.Run(
            () => App.Get<StudentClient>().ByIdAsync(_studentId),
            async student => await Paperwork.PrintCertificateOfAllFeesPaid(new EnrollmentLevel { Student = student })
        );
    }


    /// <summary>
    /// Does nothing until the view model exists, so handlers can call it before the view has first
    /// been shown.
    /// </summary>
    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    #region ViewFor

    /// <summary>
    /// The setter casts, so assigning any other non-null type throws InvalidCastException.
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

    #endregion
}
