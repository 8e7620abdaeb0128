/*
 * Code-behind for the student list page. The constructor assigns the DataContext, which picks up
 * the view model and opens the App.Subscribe subscription kept in _realtime, then binds the search
 * box, list, checkboxes and title to the view model. Row handlers act on the selected or
 * right-clicked student: they print documents through Paperwork, open add or edit forms, confirm
 * and delete through StudentClient, navigate to StudentView, or send an SMS through
 * DeliveryClient. Export snapshots the shown items, Refresh forwards to the view model, and
 * DisposeAsync releases _realtime.
 */
#region

using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk.Cms;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Admissions.Enrollments;
using galneTra.Platform.ViewModels.Logging;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Export;
using galneTra.Platform.WPF.Export.Controls;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Portal.Standard;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.Views.Data;
using galneTra.UI.Desktop.Views.Documents;
using ReactiveUI;

#endregion

namespace galneTra.UI.Desktop.Views.Students;

public partial class StudentsView : Page, IViewFor<StudentsViewModel>, IActivatableView, IRefresh, IDisposable, IAsyncDisposable
{
    /// <summary>
    /// The DataContextChanged handler is attached before DataContext is assigned, so that
    /// assignment runs it and ViewModel and _realtime are set before the bindings below are made.
    /// </summary>
    public StudentsView(StudentsViewModel studentsViewModel)
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        Unloaded += (sender, _) =>
        {
            // Unloading disposes the view model if it is disposable; _realtime is released only
            // through Dispose or DisposeAsync.
            if (((Page)sender).DataContext is IDisposable DisposeContext) DisposeContext.Dispose();
        };
        DataContextChanged += (_, _) =>
        {
            // The "as" cast gives null for any other DataContext type, and Refresh then does
            // nothing.
            ViewModel = DataContext as StudentsViewModel;
            _realtime = App.Subscribe<StudentModel, StudentClient>(ViewModel);
        };
        DataContext = studentsViewModel;

        // Only the search text is two-way, so typing updates SearchText; the checkboxes and title
        // only show view model values and do not write back to it.
        this.Bind(ViewModel, vm => vm.SearchText, v => v._search_box.Text);
        this.OneWayBind(ViewModel, vm => vm.Items, v => v._students.ItemsSource);
        this.OneWayBind(ViewModel, vm => vm.ShowAdmitted, v => v._admitted_box.IsChecked);
        this.OneWayBind(ViewModel, vm => vm.ShowCandidates, v => v._candidate_box.IsChecked);
        this.OneWayBind(ViewModel, vm => vm.ShowEnrolled, v => v._enrolled_box.IsChecked);
        this.OneWayBind(ViewModel, vm => vm.Title, v => v._title_text.Text);
    }

    /// <summary>
    /// All the print handlers return without action when nothing is selected; otherwise they wrap
    /// the selected StudentModel in a new EnrollmentLevel whose only field set is Student.
    /// </summary>
    private async void Attribute_TuitionReminder_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        if (_students?.SelectedItem is null)
            return;
        var Student = (StudentModel)_students.SelectedItem;
        await Paperwork.PrintTuitionReminder(new EnrollmentLevel { Student = Student });
    }

    private async void Attribute_CertificateOfCompletion_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        if (_students?.SelectedItem is null)
            return;
        var Student = (StudentModel)_students.SelectedItem;
        await Paperwork.PrintCertificateOfCompletion(new EnrollmentLevel { Student = Student });
    }

    private async void Attribute_CertificateOfAttendance_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        if (_students?.SelectedItem is null)
            return;
        var Student = (StudentModel)_students.SelectedItem;
        await Paperwork.PrintCertificateOfAttendance(new EnrollmentLevel { Student = Student });
    }

    private async void Attribute_CertificateOfAllFeesPaid_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        if (_students?.SelectedItem is null)
            return;
        var Student = (StudentModel)_students.SelectedItem;
        await Paperwork.PrintCertificateOfAllFeesPaid(new EnrollmentLevel { Student = Student });
    }

    private async void Attribute_CertificateOfDeregistration_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        if (_students?.SelectedItem is null)
            return;
        var Student = (StudentModel)_students.SelectedItem;
        await Paperwork.PrintCertificateOfDeregistration(new EnrollmentLevel { Student = Student });
    }

    private async void Print_Student_Card_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        if (_students?.SelectedItem is null)
            return;
        var Student = (StudentModel)_students.SelectedItem;
        if (Student is null)
            return;
        // The card job gets the student's full name and a one-element collection holding that
        // student.
        await Paperwork.PrintStudentCard(Student.Account.FullName, [Student]);
    }

    private async void Export_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        // The list is copied when Export is clicked and sorted by full name, so rows "Zoe" and
        // "Adam" export as Adam then Zoe; with no list, Students is null and the max and source
        // are null too.
        List<StudentModel>? Students = _students
            ?.ItemsSource.Cast<StudentModel>()
            .OrderBy(e => e.Account.FullName).ToList();

        await App.ShowForm(
            new ExportTo(r => r.Named(Lang.Students).WithData(async x =>
                {
                    // Besides the student rows, the export data gets the school record for the
                    // signed-in account's SchoolId, fetched when the data callback runs.
                    x.Add(await App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId));
                })
                .Add<StudentModel>(v => v.Titled(Lang.Students).WithMax(Students?.Count)
                    .From(() => Students?.ToAsyncEnumerable())
                    .Map(m =>
                    {
                        // Each Property pairs a localized header with a selector on the student;
                        // nested selectors such as Account.Address.Phone read through Account and
                        // Address.
                        m.Property<string>(Lang.FirstName, e => e.Account.FirstName)
                            .Property<string>(Lang.LastName, e => e.Account.LastName)
                            .Property<string>(Lang.Identity_Number, e => e.Account.Number)
                            .Property<string>(Lang.StudentNumber, e => e.Number)
                            .Property<Country>(Lang.Nationality, e => e.Account.Nationality)
                            .Property<DateTime?>(Lang.Birth_Date, e => e.Account.DateOfBirth)
                            .Property<string>(Lang.Birth_Place, e => e.Account.PlaceOfBirth)
                            .Property<string>(Lang.Phone, e => e.Account.Address.Phone)
                            .Property<string>(Lang.Email, e => e.Account.Email)
                            .Property<string>(Lang.Address, e => e.Account.Address.Street)
                            .Property<string>(Lang.Track, e => e.Academics.CurrentTrack)
                            .Property<string>(Lang.Groups, e => e.Academics.Groups);
                    }))),
            _ => { },
            false,
            false);
    }

    private async void AddButton_OnClick(object a, RoutedEventArgs __)
    {
        Tracky.TrackClick(this);
        await App.ShowForm(
            new AddStudent(),
            null);
    }

    private async void AddByEmail_OnClick(object a, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        await App.ShowForm(
            new AddStudentByEmail(),
            null);
    }

    private async void On_Import_OnClick(object sender, RoutedEventArgs routedEventArgs)
    {
        // The using declaration disposes the importer when this handler ends, after the awaited
        // form call; the callback calls Refresh so the view model reloads.
        Tracky.TrackClick(this);
        using ImportStudents Importer = new();
        await App.ShowForm(
            Importer,
            _ => { Refresh(); },
            false,
            false);
    }

    /// <summary>
    /// Chooses an action by comparing ActionText with the same localized strings the buttons use as
    /// captions; any other text or a null view model does nothing.
    /// </summary>
    private async void On_Hint_OnClick()
    {
        Tracky.TrackClick(this);
        if (ViewModel?.ActionText == Lang.New_Student) AddButton_OnClick(null!, null!);
        else if (ViewModel?.ActionText == Lang.Import_From_Excel) On_Import_OnClick(null!, null!);
    }

    private async void Students_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (_students?.SelectedItem is null)
            return;
        // Double-click and the More menu item both open StudentView for the selected student
        // through the dispatcher.
        await Dispatcher.InvokeAsync(() => { App.Navigate(new StudentView((StudentModel)_students.SelectedItem)); });
    }

    private async void More_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        if (_students?.SelectedItem is null)
            return;
        await Dispatcher.InvokeAsync(() => { App.Navigate(new StudentView((StudentModel)_students.SelectedItem)); });
    }

    private async void Edit_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // SelectedValuePath="Id" makes SelectedValue the student's Id, and passing it to
        // AddStudent opens that student in the form instead of a blank one.
        if (_students?.SelectedValue is null)
            return;
        await App.ShowForm(
            new AddStudent((Id)_students.SelectedValue),
            null);
    }

    private void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        if (_students?.SelectedItem is null) return;
        var Student = (StudentModel)_students.SelectedItem;
        // The delete request runs only inside the confirm callback; a failure is caught and shown
        // with ShowError.
        App.Ask(string.Format(Lang.Are_you_sure_to_delete__0__from_database__, Student.Account.FullName), null,
            Lang.Delete.ToUpper(),
            async () =>
            {
                try
                {
                    await App.Get<StudentClient>().DeleteByIdAsync(Student.Id);
                }
                catch (Exception e)
                {
                    await App.ShowError(e);
                }
            });
    }

    private async void Send_Sms_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // The student comes from the DataContext of the ContextMenu's PlacementTarget, the row the
        // menu opened on, not from SelectedItem; the casts assume the sender is a MenuItem placed
        // directly in a ContextMenu.
        object? Contextual = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget)
            .DataContext;
        if (Contextual is not StudentModel Student)
            return;
        // The dialog has one multi-line field keyed "Text"; in dev settings it starts with a test
        // message, otherwise empty.
        var Dialog = new MaterialForms.MaterialDialog { Title = string.Format(Lang.Send_Sms_OnClick_Send_sms_to__0_, Student.Account.FullName) };
        Dialog.Form = new MaterialForms.MaterialForm
        {
            new MaterialForms.StringSchema
            {
                Key = "Text",
                IconVisibility = Visibility.Hidden,
                Validation = (string? value) =>
                {
                    // An empty value returns the required message, and one longer than 160
                    // characters returns the max-length message: 161 characters fail, 160 pass.
                    // Returning null marks the value valid.
                    const int MaxLength = 160;
                    if (value.IsEmpty())
                        return Lang.Value_is_required_;
                    if (value.Length > MaxLength)
                        return string.Format(Lang.The_max_length_for_sms_is__0__characters, MaxLength);
                    return null;
                },
                IsMultiLine = true,
                Value = SettingBase.IsDev ? Lang.Test_Sms : string.Empty
            }
        };
        await App.ShowForm(
            Dialog,
            null, Lang.SEND,
            form =>
            {
                // The SMS body is the first form value, the only field, and the delivery is aimed
                // at this one student's Id.
                App.ShowProgress(() => App.Get<DeliveryClient>().Add(new
                        Platform.ViewModels.MarketPlace.Deliveries.Order.CreateDeliveryForm
                        {
                            SmsDetails = new()
                            {
                                Body = form.GetValuesList().FirstOrDefault()?.ToString()
                            },
                            Students = [Student.Id]
                        }),
                    async error =>
                    {
                        // A null error means success: show the confirmation and close the form; on
                        // error, show it and also open the portal SMS page when the status is 402
                        // Payment Required.
                        if (error is null)
                        {
                            App.ShowSuccess(string.Format(Lang.Sms_sent_to__0__successfully_, Student.Account.FullName));
                            App.CloseForm(null, null);
                        }
                        else
                        {
                            await App.ShowError(error, false);
                            if (error.Status == HttpStatusCode.PaymentRequired)
                                App.OpenUrl(SdkSetting.Uri.With("/portal/sms"), null);
                        }
                    },
                    null,
                    string.Format(Lang.Send_Sms_OnClick_Send_sms_to__0_, Student.Account.FullName),
                    false,
                    "RootDialog");
            },
            Lang.CANCEL);
    }

    /// <summary>
    /// Does nothing until a StudentsViewModel has been assigned.
    /// </summary>
    public void Refresh()
    {
        if (ViewModel is null)
            return;
        ViewModel.Refresh();
    }

    /// <summary>
    /// The untyped setter casts directly, so assigning a value of any other type throws
    /// InvalidCastException.
    /// </summary>
    object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (StudentsViewModel)value; }
    /// <summary>
    /// ViewModel is backed by a dependency property registered with no change callback.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(StudentsViewModel), typeof(StudentsView), new((PropertyChangedCallback?)null));
    public StudentsViewModel? ViewModel { get => (StudentsViewModel?)GetValue(ViewModelProperty); set => SetValue(ViewModelProperty, value); }
    /// <summary>
    /// Holds the subscription from App.Subscribe; it stays null until the DataContext first
    /// changes.
    /// </summary>
    Disposable? _realtime;

    /// <summary>
    /// Forwards to DisposeAsync.
    /// </summary>
    public async void Dispose()
    {
        await DisposeAsync();
    }

    public async ValueTask DisposeAsync()
    {
        // Only the subscription is released here; the null check covers a view whose DataContext
        // never changed.
        if (_realtime is not null)
        {
            await _realtime.DisposeAsync();
        }
    }
}
