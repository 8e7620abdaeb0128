/*
 * Loads the service providers of the organization in OrganizationId into bindable lists and keeps
 * UxState and ErrorText in step with each read. Setting OrganizationId starts a throttled run of
 * Command, which streams providers from ProviderClient. When a run starts the lists are emptied
 * and every emitted provider is appended. A thrown exception is logged, its message is shown and
 * the lists are emptied again.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Communication;
using galneTra.Platform.ViewModels.Communication.ServiceProviders;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class ProvidersSettingsViewModel : ReactiveModelView
{
    public ObservableCollection<EmailServiceProviderModel> EmailsItems { get; set; } = [];

    public ObservableCollection<EmailServiceProviderModel> SmsItems { get; set; } = [];

    public ProvidersSettingsViewModel(ProviderClient client)
    {
        EmailsTitle = R.Emails_Servers;
        SmsTitle = R.Sms_Providers;
        ErrorText = R.ErrorSmile;

        // The command can run only while OrganizationId is not default; a default id also switches
        // the view to the empty state instead of leaving old data on screen.
        var command = Of(ReadFunc, this.WhenAnyValue(e => e.OrganizationId)
              .Select(e =>
              {
                  if (e != default) { return true; }

                  UxState = UxState.Empty;
                  return false;
              }));

        Command = command;

        // The command yields one provider at a time, so the lists are emptied once when a read
        // starts and each provider is added as it arrives. All of them are email servers.
        command.IsExecuting.Where(e => e).Subscribe(_ =>
        {
            EmailsItems.Clear();
            SmsItems.Clear();
        });
        command.Subscribe(async items =>
        {
            EmailsItems.Add(items);

            // Recomputed on every arrival, so the view leaves the empty state as soon as the first
            // provider comes in.
            UxState = EmailsItems.Count + SmsItems.Count == 0 ? UxState.Empty : UxState.View;
        });
        command.ThrownExceptions.SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Subscribe(exception =>
            {
                UxState = UxState.Error;
                ErrorText = exception.Message;

                WpfLogger.Log(exception);

                EmailsItems.Clear();
                SmsItems.Clear();
            });

        // OrganizationId is read when the command runs, not when the constructor runs, so each run
        // uses the latest id.
        IAsyncEnumerable<EmailServiceProviderModel> ReadFunc() => client.AllProviders(OrganizationId);

        // Only the last id after one second without changes triggers a read, and InvokeCommand
        // skips the call while the command cannot execute, as with a default id.
        this.WhenAnyValue(a => a.OrganizationId).Throttle(TimeSpan.FromMilliseconds(1000), RxSchedulers.MainThreadScheduler)
           .Select(_ => Unit.Default)
           .InvokeCommand(command);
    }

    public Id OrganizationId
    {
        get => _organizationId;
        set => this.RaiseAndSetIfChanged(ref _organizationId, value);
    }
    private Id _organizationId;

    public string EmailsTitle
    {
        get => _emailsTitle;
        set => this.RaiseAndSetIfChanged(ref _emailsTitle, value);
    }
    private string _emailsTitle;

    public string SmsTitle
    {
        get => _smsTitle;
        set => this.RaiseAndSetIfChanged(ref _smsTitle, value);
    }
    private string _smsTitle;

    public ReactiveCommand<Unit, EmailServiceProviderModel> Command { get; }
}
