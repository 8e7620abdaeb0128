/*
 * A WPF form that enrolls a student in the current school using an email address. Each change to
 * the email is debounced and clears the name fields. A well-formed email then triggers a lookup of
 * an existing account, whose data replaces the form context. On execute, the bound form must
 * contain an email, and is then sent to the student client as a new enrolled student.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Students.Forms;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;

namespace galneTra.UI.Desktop.Academics.Students;

[ObservableObject]
public partial class AddStudentByEmail : FormBase<AddStudentByEmail, StudentClient, StudentModel, StudentCreateForm, StudentUpdateForm>, IViewFor
{
    /// <summary>
    /// Initial data context of the form; a successful account lookup swaps in a new instance, so
    /// later code reads FormContext or _form.DataContext.
    /// </summary>
    [ObservableProperty] private AccountCreateForm _formContext = new();

    public AddStudentByEmail()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        Title = R.Add_student_by_email;
        SubTitle = $"{R.We_will_send_an_email_to_the_student_with_a_link_to_complete_the_registration_process_}{Environment.NewLine}{R.When_the_student_signs_up_using_the_same_email__they_will_be_automatically_added_to_the_school_}";
        _form.DataContext = _formContext;

        // Throttle waits for 200 ms without changes before passing on the email, and
        // DistinctUntilChanged drops repeats. Names are cleared for every distinct value, even one
        // that is not a valid email.
        this
            .WhenAnyValue(x => x.FormContext.Email)
            .Throttle(TimeSpan.FromMilliseconds(200), RxSchedulers.TaskpoolScheduler)
            .DistinctUntilChanged()
            .Select(e =>
            {
                App.Run(() =>
                {
                    _formContext.FirstName = null;
                    _formContext.LastName = null;
                });

                return e;
            })
            .Where(InputHelper.IsEmail)
            .Subscribe(_ => Email_OnTextChanged(null, null));

        // The next student number is requested after construction and written to the form context
        // when it arrives.
        _ = Dispatcher.InvokeAsync(async () => _formContext.Number = await App.Get<StudentClient>().NextNumberAsync().NoThrow()).Task;
    }

    /// <summary>
    /// Exposes the form context as the view model; assignments are ignored.
    /// </summary>
    public object ViewModel { get => FormContext; set { } }

    private async void Email_OnTextChanged(object a, TextChangedEventArgs __)
    {
        App.Run(() => App.Get<AccountClient>().ByEmail(_formContext.Email).NoThrow(), item =>
        {
            if(item is not null)
            {
                // The found account is copied with the typed email and the fetched number kept,
                // and the form is rebound to the copy.
                FormContext = item with
                {
                    Email = _formContext.Email,
                    Number = _formContext.Number,
                };
                _form.DataContext = FormContext;
            }
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Execution stops unless the form is bound to an AccountCreateForm.
        if (_form.DataContext is not AccountCreateForm model)
            return;

        if (model.Email.IsEmpty())
        {
            await App.ShowError($"{Lang.Email} {R.Is_required}".Sentencize());
            return;
        }

        try
        {
            UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Busy;
            var client = App.Get<StudentClient>();
            await client.AddAsync(new()
            {
                Number = model.Number,
                SchoolId = App.Settings.Workspace.SchoolId,
                Status = StudentStatus.Enrolled,
                Account = model,
            }).ShowResult();
        }
        finally
        {
            // Runs in finally, so the busy state is cleared even if AddAsync throws.
            UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Completed;
        }
    }
}
