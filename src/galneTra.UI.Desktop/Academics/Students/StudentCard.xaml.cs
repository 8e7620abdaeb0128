/*
 * Shows one student on a card and offers the actions that can be taken on that student. When the
 * card becomes visible, Refresh fetches the full student record by id a single time and swaps it
 * into the Student dependency property, with Loading set while the request runs. Because the await
 * resumes without the captured context, every later state change goes through App.Run. Each click
 * handler first records the click and then navigates, edits, sends an SMS from a validated dialog,
 * confirms and deletes, or prints paperwork built from the current Student.
 */
#region

using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.Models.Deliveries;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Portal;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.ViewModels.Communication.Deliveries.Details;
using galneTra.Portal.ViewModels.Definitions;
using galneTra.UI.Desktop.Platform.Documents;
using galneTra.UI.Desktop.Shared.Extensions;
using MaterialForms;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;

#endregion

namespace galneTra.UI.Desktop.Academics.Students;

/// <summary>
///     Interaction logic for StudentCard.xaml
/// </summary>
[ObservableObject]
public partial class StudentCard
{
    /// <summary>
    /// Lets XAML bind the student in, and lets Refresh replace it with the fully fetched record.
    /// </summary>
    public static readonly DependencyProperty StudentProperty =
        DependencyProperty.Register(nameof(Student), typeof(StudentModel), typeof(StudentCard));

    /// <summary>
    /// Set after a fetch completes and cleared when a fetch throws, so only a failed attempt is
    /// retried on the next visibility.
    /// </summary>
    private bool _isFetched;

    public StudentCard()
    {
        InitializeComponent();

        // Refresh may be triggered more than once, so its guard is what keeps the fetch to a
        // single time.
        this.WhenVisible(Refresh);
    }

    /// <summary>
    /// The toolkit generates a public Loading property from this field, and it stays true while the
    /// fetch is in flight.
    /// </summary>
    [ObservableProperty] private bool _loading;

    public StudentModel Student
    {
        get => (StudentModel)GetValue(StudentProperty);
        set => SetValue(StudentProperty, value);
    }

    private async void Refresh()
    {
        // Only fetch student details once.
        if (_isFetched || Student is null || Student.Id.IsEmpty)
            return;

        Loading = true;

        // The id is read before the await, so the request always uses the student that was bound
        // when Refresh started.
        var id = Student.Id;

        try
        {
            // ConfigureAwait(false) means the code after this line may not run on the UI thread,
            // which is why the property changes below are wrapped in App.Run.
            var student = await App.Get<StudentClient>().ByIdAsync(id).ConfigureAwait(false);

            App.Run(() =>
            {
                // A null result keeps the bound student but still counts as fetched, so it is not
                // requested again.
                if (student is not null)
                    Student = student;

                _isFetched = true;
                Loading = false;
            });
        }
        catch (Exception ex)
        {
            ex.Log();
            App.Run(() =>
            {
                _isFetched = false;
                Loading = false;
            });
        }
    }

    private void _OnMore(object s, RoutedEventArgs e)
    {
        this.TrackClick();
        App.Navigate(new StudentView(Student));
    }

    private async void _OnEdit(object s, RoutedEventArgs e)
    {
        this.TrackClick();
        await App.ShowForm(new AddStudent(Student.Id));
    }


    private async void _OnSendSms(object s, RoutedEventArgs e)
    {
        this.TrackClick();

        // Capturing the student keeps the dialog and its callbacks tied to one student, even if
        // the property changes while the dialog is open.
        var student = Student;
        // The validation rejects an empty body, and for example a 161-character text gets the
        // max-length message while 160 characters pass. Dev settings prefill a test message.
        var form = new MaterialDialog
        {
            Title = string.Format(R.Send_Sms_OnClick_Send_sms_to__0_, student.Account.FullName),
            Form = new MaterialForm
            {
                new StringSchema
                {
                    // Body can't be empty
                    Key = "Text",
                    IconVisibility = Visibility.Hidden,
                    Validation = (value) => value.IsEmpty()
                        ? R.Value_is_required_
                        : value.Length > 160
                            ? string.Format(R.The_max_length_for_sms_is__0__characters,
                                160)
                            : null,
                    IsMultiLine = true,
                    Value = SettingBase.IsDev ? R.Test_Sms : string.Empty
                }
            }
        };
        await App.ShowForm(form, null, R.SEND, (form) =>
        {
            // The body is the first value in the form's values list, and the batch targets only
            // this student's id.
            App.ShowProgress(() => App.Get<DeliveryBatchClient>().Add(new DeliveryBatchCreateForm
            {
                SmsDetails = new SmsDeliveryDetails { Body = form.GetValuesList().FirstOrDefault()?.ToString() },
                Students = [student.Id]
            }), async error =>
            {
                if (error is null)
                {
                    App.ShowSuccess(string.Format(R.Sms_sent_to__0__successfully_, student.Account.FullName));
                    // The form closes only on success, so after an error the user can retry
                    // without retyping.
                    App.CloseForm();
                }
                else
                {
                    await App.ShowError(error, false);
                    // A PaymentRequired status opens the SMS page after the error has been shown.
                    if (error.Status == HttpStatusCode.PaymentRequired)
                        App.OpenUrl(SdkSetting.SmsPage);
                }
            }, null, string.Format(R.Send_Sms_OnClick_Send_sms_to__0_, student.Account.FullName));
        }, R.CANCEL);
    }

    private void _OnDelete(object s, RoutedEventArgs e)
    {
        this.TrackClick();

        var student = Student;

        App.Ask(string.Format(R.Are_you_sure_to_delete__0__from_database__, student.Account.FullName), null,
            Lang.Delete.ToUpper(),
            async () =>
            {
                try
                {
                    // The delete runs only after the user confirms, and a failure is shown as an
                    // error.
                    await App.Get<StudentClient>().DeleteByIdAsync(student.Id);
                }
                catch (Exception ex)
                {
                    await App.ShowError(ex, true);
                }
            });
    }

    private async void _OnCertificateOfCompletion(object s, RoutedEventArgs e)
    {
        this.TrackClick();

        // Each certificate and reminder handler wraps the student in a new EnrollmentLevel that
        // has only Student set.
        await Paperwork.PrintCertificateOfCompletion(
            new EnrollmentLevel { Student = Student });
    }

    private async void _OnCertificateOfAttendance(object s, RoutedEventArgs e)
    {
        this.TrackClick();

        await Paperwork.PrintCertificateOfAttendance(
            new EnrollmentLevel { Student = Student });
    }

    private async void _OnCertificateOfDeregistration(object s, RoutedEventArgs e)
    {
        this.TrackClick();

        await Paperwork.PrintCertificateOfDeregistration(
            new EnrollmentLevel { Student = Student });
    }

    private async void _OnCertificateOfAllFeesPaid(object s, RoutedEventArgs e)
    {
        this.TrackClick();

        await Paperwork.PrintCertificateOfAllFeesPaid(
            new EnrollmentLevel { Student = Student });
    }

    private async void _OnTuitionReminder(object s, RoutedEventArgs e)
    {
        this.TrackClick();

        await Paperwork.PrintTuitionReminder(
            new EnrollmentLevel { Student = Student });
    }

    private async void _OnPrintCard(object s, RoutedEventArgs e)
    {
        this.TrackClick();

        // The card is printed from just the student's full name and id.
        await Paperwork.PrintStudentCard(Student.Account.FullName, Student.Id);
    }
}
