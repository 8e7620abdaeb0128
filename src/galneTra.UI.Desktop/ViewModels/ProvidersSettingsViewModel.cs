/*
 * Loads a school's e-mail and SMS providers into two bound lists, with loading, empty and error
 * states. A command fetches providers for the current SchoolId and may run only for a non-default
 * id. Results and exceptions are handled by separate subscriptions, and a one-second throttle on
 * SchoolId triggers the command.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Communication;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public class ProvidersSettingsViewModel : ReactiveModelView
{
    #region Fields

    private string _emailsTitle;
    private Id _schoolId;
    private string _smsTitle;

    public ObservableCollection<EmailServiceProvider> EmailsItems { get; set; } = [];
    public ObservableCollection<EmailServiceProvider> SmsItems { get; set; } = [];

    #endregion

    public ProvidersSettingsViewModel(ProviderClient client)
    {
        EmailsTitle = Lang.Emails_Servers;
        SmsTitle = Lang.Sms_Providers;
        ErrorText = Lang.ErrorSmile;

        var command = Of(
            () => client.AllProviders(_schoolId),
            this.WhenAnyValue(a => a.SchoolId)
                .Select(e =>
                {
                    // A default id means no school is chosen, so the view shows the empty state
                    // and the fetch is blocked.
                    if (e != default)
                        return true;
                    UxState = UxState.Empty;
                    return false;
                })
        );

        Command = command;

        // The command yields one provider at a time, so the lists are emptied once when a fetch
        // starts and each provider is added as it arrives. All of them are email servers.
        command.IsExecuting.Where(e => e).Subscribe(_ =>
        {
            EmailsItems.Clear();
            SmsItems.Clear();
        });
        command.Subscribe(async items =>
        {
            EmailsItems.Add(items);
            // The state is Empty when neither list holds an item and Finished otherwise.
            UxState = EmailsItems.Count + SmsItems.Count == 0 ? UxState.Empty : UxState.Finished;
        });

        // On a failed fetch, the exception's message replaces the default error text and the
        // exception is logged. Both lists are then cleared so no earlier providers stay on screen.
        command.ThrownExceptions.SubscribeOn(RxApp.TaskpoolScheduler)
            .Subscribe(exception =>
            {
                UxState = UxState.Error;
                ErrorText = exception.Message;
                Loggy.Log(exception);

                EmailsItems.Clear();
                SmsItems.Clear();
            });


        // SchoolId must stay unchanged for one second before the command is invoked.
        this.WhenAnyValue(a => a.SchoolId)
            .Throttle(TimeSpan.FromMilliseconds(1000), RxApp.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(command);
    }

    public Id SchoolId
    {
        get => _schoolId;

        set => this.RaiseAndSetIfChanged(ref _schoolId, value);
    }

    public string EmailsTitle
    {
        get => _emailsTitle;
        set => this.RaiseAndSetIfChanged(ref _emailsTitle, value);
    }

    public string SmsTitle
    {
        get => _smsTitle;
        set => this.RaiseAndSetIfChanged(ref _smsTitle, value);
    }

    public ReactiveCommand<Unit, EmailServiceProvider> Command { get; }
}
