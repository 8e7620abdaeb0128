/*
 * Lets a user add a staff member by email. Typing a valid email looks up an existing account, and
 * if one is found its copy replaces the blank form. Submitting sends whichever account form is
 * bound, together with the staff number fetched at startup.
 */
using System.Reactive.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.UI.Desktop.Shared.Extensions;

namespace galneTra.UI.Desktop.Platform.Staffs;

[ObservableObject]
public partial class AddStaffByEmail : FormBase<
    AddStaffByEmail,
    StaffClient,
    StaffModel,
    StaffCreateForm,
    StaffUpdateForm>, IViewFor
{
    [ObservableProperty] AccountCreateForm _formContext = new();

    public AddStaffByEmail()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);

        Title = R.Add_staff_by_email;
        SubTitle = R.We_will_send_an_email_with_a_link_to_complete_the_registration_process_ + Environment.NewLine +
                   R.When_the_staff_signs_up_using_the_same_email__they_will_be_automatically_added_to_this_school_;

        _form.DataContext = FormContext;

        // Email edits are throttled by 200 ms on the task pool and deduplicated. Each change
        // clears the first and last name on the UI thread before the IsEmail filter, so names
        // typed for an earlier email do not linger.
        FormContext.WhenAnyValue(x => x.Email)
            .Throttle(TimeSpan.FromMilliseconds(200), RxSchedulers.TaskpoolScheduler)
            .DistinctUntilChanged()
            .Select(e =>
            {
                App.Run(() =>
                {
                    FormContext.FirstName = null;
                    FormContext.LastName = null;
                });

                return e;
            })
            .Where(e => e.IsEmail())
            .Subscribe(_ => Email_OnTextChanged());
        // Fetches the next staff number after construction and writes it onto the FormContext
        // captured at that moment.
        Dispatcher.InvokeAsync(async () =>
        {
            var form = FormContext;
            var value = await App.Get<StaffClient>().NextNumberAsync().NoThrow();
            form.Number = value;
            return value;
        });
    }

    public object ViewModel
    {
        // The setter ignores assignments, so the view model is always FormContext, even after the
        // bound form is swapped.
        get => FormContext;
        set { }
    }

    async void Email_OnTextChanged()
    {
        App.Run(() => App.Get<AccountClient>().ByEmail(FormContext.Email).NoThrow(), item =>
        {
            // When an account exists, the form binds to a copy of it that carries the typed email
            // and the fetched number. Otherwise the current DataContext stays.
            if (item is not null) _form.DataContext = item with
            {
                Email = FormContext.Email,
                Number = FormContext.Number
            };
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The bound form may be FormContext or a copy of a found account, so the one actually
        // shown is submitted.
        if (_form.DataContext is not AccountCreateForm account) return;

        if (account.Email.IsEmpty())
        {
            var validateMessage = (Lang.Email + " " + R.Is_required).Sentencize();
            await App.ShowError(validateMessage);
            return;
        }

        try
        {
            // The finally block resets the state to Normal even if AddAsync or ShowResult throws.
            UxState = UxState.Loading;
            await App
                .Get<StaffClient>()
                .AddAsync(new StaffCreateForm
                {
                    Number = account.Number,
                    OrganizationId = App.Settings.Workspace.Account.OrganizationId,
                    Account = account
                }).ShowResult();
        }
        finally
        {
            UxState = UxState.Normal;
        }
    }
}
