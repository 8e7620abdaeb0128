/*
 * Wires a two-field email and number form to account and student clients. After the email stops
 * changing for 200 ms, a new value clears any prefilled names, and a valid address then triggers
 * an account lookup. A found account replaces the grid's data context but keeps the typed email
 * and number. On load the next student number is fetched. On execute, whichever form is bound is
 * sent as a prospective student for the signed-in account's school.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Controls;

using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Students.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions.Middlewares;

namespace galneTra.UI.Desktop.Views.Students;

/// <summary>
/// Interaction logic for AddStudentByEmail.xaml
/// </summary>
[ObservableObject]
public partial class AddStudentByEmail : IViewFor
{
    [ObservableProperty]
    private Platform.ViewModels.Security.Accounts.Forms.CreateAccountForm _formContext = new();

    public AddStudentByEmail()
    {
        this.InitializeComponent();
        Tracky.TrackPageView(this);
        Title = Platform.Geo.Standard.Lang.Add_student_by_email;
        SubTitle = Platform.Geo.Standard.Lang.We_will_send_an_email_to_the_student_with_a_link_to_complete_the_registration_process_
                   + Environment.NewLine + Platform.Geo.Standard.Lang.When_the_student_signs_up_using_the_same_email__they_will_be_automatically_added_to_the_school_;
        // Only the grid is bound, so the lookup can swap its context while the subscription below
        // follows FormContext to whichever instance is current.
        _form.DataContext = FormContext;
        
        this
            .WhenAnyValue(x => x.FormContext.Email)
            .Throttle(TimeSpan.FromMilliseconds(200), RxApp.TaskpoolScheduler)
            .DistinctUntilChanged()
            .Select(e =>
            {
                // Throttled values arrive on the task pool scheduler, so the names are cleared
                // through App.Run.
                App.Run(() =>
                {
                    FormContext.FirstName = null;
                    FormContext.LastName = null;
                });
                return e;
            })
            .Where(e => e.IsEmail())
            .Subscribe(_ =>
            {
                Email_OnTextChanged(null, null);
            });
        
        // Queued on the dispatcher so the constructor returns without waiting for the number
        // request.
        Dispatcher.InvokeAsync(async () => FormContext.Number = await App.Get<StudentClient>().NextNumberAsync().NoThrow());
    }

    public object ViewModel
    {
        get => _formContext;
        set { }
    }
    
    
    private async void Email_OnTextChanged(object a, TextChangedEventArgs __)
    {
        App.Run(() => App.Get<AccountClient>().ByEmail(FormContext.Email).NoThrow(), item =>
        {
            // A null result leaves the current context, including any typed values, in place.
            if(item is not null)
            {
                FormContext = item with
                {
                    Email = FormContext.Email,
                    Number = FormContext.Number
                };
                _form.DataContext = FormContext;
            }
        });
    }
    
    protected override async void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        // The grid's context may be the looked-up account rather than FormContext; any other type
        // makes execute do nothing.
        if (_form.DataContext is not CreateAccountForm accountContext) return;

        if (accountContext.Email.IsEmpty())
        {
            await App.ShowError((Platform.Geo.Standard.Lang.Email + " " + Platform.Geo.Standard.Lang.Is_required).Sentencize());
            return;
        }

        var client = App.Get<StudentClient>();
        
        var studentForm = new CreateStudentForm
        {
            Number = accountContext.Number,
            SchoolId = App.Settings.Account!.SchoolId,
            Status = Platform.Models.Shared.Enums.StudentStatus.Prospective,
            Account = accountContext
        };

        await client.AddAsync(studentForm).ShowConfirmation();
        
    }
}
