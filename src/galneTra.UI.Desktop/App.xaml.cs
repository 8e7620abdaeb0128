/*
 * The desktop application: the service container pointed at the chosen server (SDK clients, realtime hub, local server
 * host), the settings, and the static helpers the views call to reach them and the main window (dialogs, toasts,
 * navigation, progress, permissions).
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Exports;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.WPF.Shared.Server;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Security;
using galneTra.Communication.Standard;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.UI.Desktop.Auth;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.UI.Desktop.Shared.Extensions.ReleaseUpdates;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using MaterialDesignThemes.Wpf;
using MaterialForms;
using MaterialForms.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace galneTra.UI.Desktop;

public partial class App : Application
{
    private static IHost _host;

    public App()
    {
        this.HandleSquirrel();
        DispatcherUnhandledException += (_, e) =>
        {
            e.Exception.Log();
            e.Handled = true;
            _ = ShowError(e.Exception);
        };
        Startup += async (_, _) =>
        {
            await StartHostAsync();
            this.WatchForUpdate();
            MainWindow = new MainWindow();
            MainWindow.Show();
        };
        Exit += async (_, _) =>
        {
            if (_host is not null)
                await _host.StopAsync(TimeSpan.FromSeconds(5));
        };
    }

    public static WpfSettings Settings { get; } = new();

    /// <summary>The HTTP client of the SDK, sending the signed-in account's token to the chosen server.</summary>
    public static ResilientHttpClient TokenedClient => Get<ResilientHttpClient>();

    private static MainWindow Main => Current?.MainWindow as MainWindow;

    #region Services

    public static T Get<T>() => _host.Services.GetRequiredService<T>();

    public static T GetOrDefault<T>() => _host is null ? default : _host.Services.GetService<T>();

    /// <summary>Builds and starts the services for the server endpoint now chosen in the settings.</summary>
    private static async Task StartHostAsync()
    {
        _host = Host.CreateDefaultBuilder()
            .ConfigureServices(services =>
            {
                services
                    .AddSingleton(Settings)
                    .AddSingleton<galneTra.Platform.Standard.Models.Settings.Settings>(Settings)
                    .AddSingleton<JsonSerializerOptions>(Settings.JsonSetting)
                    .AddTransient<Factory>()
                    .AddMemoryCache()
                    .AddResilientHttpClient(setting => setting.OnHttpRequestException = e => e.Log());
                services.AddHttpClient<ResilientHttpClient>(client =>
                {
                    // The SDK clients' routes ("account/login", ...) are relative to the server's API root.
                    client.BaseAddress = new Uri(Settings.ServerEndpoint?.Uri ?? Settings.LocalServerUri, "api/");
                    if (Settings.Workspace.Account?.Token is { Length: > 0 } token)
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                }).AddHttpMessageHandler(() => new TokenHandler());
                services
                    .AddSdk()
                    .AddRealtime(() => new Uri(Settings.ServerEndpoint?.Uri ?? Settings.LocalServerUri, "/Events"),
                        () => Settings.Workspace.Account?.Token)
                    .AddServer();
            })
            .Build();
        await _host.StartAsync();
    }

    public static void RestartHost() => _ = RestartHostAsync();

    /// <summary>Sends the signed-in account's token with each request, so a sign-in keeps the host (and the local server).</summary>
    private sealed class TokenHandler : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (Settings.Workspace.Account?.Token is { Length: > 0 } token)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return base.SendAsync(request, cancellationToken);
        }
    }

    public static async Task RestartHostAsync()
    {
        var host = _host;
        if (host is not null)
        {
            await host.StopAsync(TimeSpan.FromSeconds(5));
            host.Dispose();
        }
        await StartHostAsync();
    }

    /// <summary>Starts a new instance of the application (after asking, when a message is given) and closes this one.</summary>
    public static void Restart(string message = null)
    {
        void DoRestart()
        {
            Process.Start(new ProcessStartInfo(Environment.ProcessPath!) { UseShellExecute = true });
            Current.Shutdown();
        }

        if (message.IsEmpty())
            DoRestart();
        else
            Ask(message, null, R.Continue.ToUpper(), () => { DoRestart(); return Task.CompletedTask; });
    }

    #endregion

    #region Account

    /// <summary>
    /// Reloads the signed-in account (optionally switched to another organization) and the workspace it opens, then
    /// shows its space.
    /// </summary>
    public static async Task UpdateAccount(string email = null, string token = null, Id? organizationId = null)
    {
        if (token is not null)
        {
            Settings.Workspace.Account = new AccountModel { Email = email, Token = token };
            // The change notices of the server (OperationHub, App.On) arrive through the notification stream, which
            // runs for as long as it is connected.
            _ = Task.Run(async () =>
            {
                try { await Get<NotificationClient>().StartAsync(CancellationToken.None); }
                catch (Exception e) { e.Log(); }
            });
        }

        var previous = Settings.Workspace.Account;
        // The server reads an account by its id; a session begun from an e-mail and a token finds it by the e-mail.
        var id = previous?.Id is { IsEmpty: false } known ? known : (await Get<AccountClient>().ByEmail(previous?.Email)).Id;
        var account = await Get<AccountClient>().Get(e => { e.Id = id; e.OrganizationId = organizationId; });
        account.Token ??= previous?.Token;
        Settings.Workspace.Account = account;
        Settings.Workspace.Load(account.Organization);
        await Current.Dispatcher.InvokeAsync(() =>
        {
            if (Main is not null)
                Main._buttons_panel.Visibility = Visibility.Visible;
            Main?.UpdateNotificationsBadge();
            Main?.UpdateUpgradeButtonVisibility();
            // A sign-in, an organization switch or a first organization opens the workspace's first space; a refresh
            // stays where it is (the home space refreshes the account as it opens).
            if (token is not null || organizationId is not null || previous?.Organization?.Id != account.Organization?.Id)
                Navigate(account.Organization?.Modules?.FirstOrDefault());
        });
    }

    public static void RestoreAccountSession(string email, string token) => _ = UpdateAccount(email, token).NoThrow();

    public static bool Has<T>(EntityAction action = EntityAction.Read) => Has(EntityKind.Of<T>(), action);

    public static bool Has(EntityKind entity, EntityAction action, Id? entityId = default)
        => Settings.Workspace.Permissions?.Any(p => p.Entity == entity
                                                    && (entityId is null || p.EntityId is null || p.EntityId == entityId)
                                                    && (p.Action == action || p.AllowedActions?.Contains(action) == true
                                                        // As on the server, a right to everything includes reading.
                                                        || action == EntityAction.Read && p.Action == EntityAction.Everything)) == true;

    public static bool CanWrite<T>() => Has<T>(EntityAction.Write);

    public static bool CanWrite(Model model) => model?.CanWrite == true;

    #endregion

    #region Navigation

    public static void Navigate(object content)
    {
        var page = content switch
        {
            ModuleSpace module => SpaceOf(module),
            null => new Workspaces.Default.DefaultSpace(),
            _ => content
        };
        Main?._main_frame.Navigate(page);
    }

    private static object SpaceOf(ModuleSpace module)
    {
        bool Is(UxSpace space) => module.Entity == (EntityKind)space;
        // The school spaces' screens read the school from the workspace: a space standing for a school names it.
        if (module.EntityName == (EntityKind)"School") Settings.Workspace.SchoolId = module.EntityId ?? default;
        if (Is(UxSpace.AdminUx)) return new Workspaces.Admin.AdminSpace();
        if (Is(UxSpace.StaffUx)) return new Workspaces.Staff.StaffSpace();
        if (Is(UxSpace.StudyUx)) return new Workspaces.Study.StudySpace();
        if (Is(UxSpace.AccountingUx)) return new Platform.Finances.EconomatView();
        if (Is(UxSpace.SecretaryUx)) return new Workspaces.Secretary.SecretarySpace();
        if (Is(UxSpace.StudentUx) || Is(UxSpace.GuardianUx)) return new Workspaces.Student.StudentSpace();
        return new Workspaces.Default.DefaultSpace();
    }

    public static void NavigateBack()
    {
        if (Main?._main_frame.CanGoBack == true)
            Main._main_frame.GoBack();
    }

    public static void OpenSettings() => Main?.OpenSettings();

    public static void CloseFlyout(Action closingFinished) => Main?.CloseFlyout(closingFinished);

    public static void UpdateNotificationsBadge(bool clear = false) => Main?.UpdateNotificationsBadge(clear);

    public static void OpenUrl(Uri uri) => Process.Start(new ProcessStartInfo(uri.ToString()) { UseShellExecute = true });

    #endregion

    #region Dialogs

    public static Task ShowForm(UserControl form, Action<FormClosedEventArgs> onClosed = null, bool closeOnClickAway = true,
        bool topDialog = false, bool isDialog = false, bool isDefaultDescription = true)
        => Current.Dispatcher.Invoke(() => Main.ShowForm(form, null, onClosed, closeOnClickAway, topDialog || isDialog));

    /// <summary>Shows the form; <paramref name="onClosing"/> sees the closing first and may cancel it (args.Cancel()).</summary>
    public static Task ShowForm(UserControl form, DialogClosingEventHandler onClosing, bool closeOnClickAway = true)
        => Current.Dispatcher.Invoke(() => Main.ShowForm(form, onClosing, null, closeOnClickAway));

    public static Task ShowForm(UserControl form, Action onClosed, bool closeOnClickAway = true, bool topDialog = false)
        => ShowForm(form, _ => onClosed?.Invoke(), closeOnClickAway, topDialog);

    public static Task ShowForm<T>(Action<FormClosedEventArgs> onClosed = null, bool closeOnClickAway = true) where T : UserControl, new()
        => ShowForm(new T(), onClosed, closeOnClickAway);

    /// <summary>Shows the export form for the data the builder adds.</summary>
    public static Task Export(Action<DataExporter> data) => ShowForm(new Platform.Data.ExportTo(data));

    public static Task ShowForm(Func<UserControl> form, Action<FormClosedEventArgs> onClosed = null, bool closeOnClickAway = true,
        bool topDialog = false, bool isDialog = false)
        => ShowForm(form(), onClosed, closeOnClickAway, topDialog, isDialog);

    /// <summary>
    /// Opens a chat: the one given, else the chat of the groups or of the accounts named (the server finds it by its members);
    /// ChatViewModel loads its messages.
    /// </summary>
    internal static Task ShowChat(Id chatId, Shared.Extensions.ReceivorType receivorType, Id[] ids) => Run(async () =>
    {
        var chats = Get<ChatClient>();
        var chat = !chatId.IsEmpty ? await chats.ChatById(chatId)
            : receivorType == Shared.Extensions.ReceivorType.Groups ? await chats.ChatByGroups(ids) : await chats.ChatByPeoples(ids);
        var viewModel = new Shared.ViewModels.ChatViewModel { ChatId = chat.Id };
        await Current.Dispatcher.Invoke(() => ShowForm(new UserControl
        {
            DataContext = viewModel,
            Content = new ListBox { ItemsSource = viewModel.Items, DisplayMemberPath = "Text" }
        }));
    });

    /// <summary>Asks for one line of text, <paramref name="question"/> being its label; <paramref name="onAccept"/> gets the text, and
    /// <paramref name="onCancel"/> runs when the dialog is cancelled.</summary>
    public static async Task ShowForm(string title, string message, string value, string question, string positiveAction,
        Action<string> onAccept, string cancel = null, Func<Task> onCancel = null)
    {
        var field = new StringSchema { Name = question, Value = value };
        var dialog = new MaterialDialog { Title = title, Message = message, Form = new MaterialForm { field } };
        if (await Current.Dispatcher.Invoke(() => dialog.Show(FreeDialog, positiveAction, cancel ?? R.CANCEL)))
            onAccept?.Invoke(field.Value);
        else if (onCancel is not null)
            await onCancel();
    }

    /// <summary>Shows a form built from field schemas; <paramref name="onAccept"/> gets the filled form.</summary>
    public static async Task ShowForm(MaterialDialog dialog, string title, string positiveAction, Action<MaterialForm> onAccept,
        string cancel = null)
    {
        if (title is not null)
            dialog.Title = title;
        if (await Current.Dispatcher.Invoke(() => dialog.Show(FreeDialog, positiveAction, cancel)))
            onAccept?.Invoke(dialog.Form);
    }

    /// <summary>The dialog host free to show a dialog: the second one, drawn above the first, while the first is busy.</summary>
    private static string FreeDialog => Main?._dialog.IsOpen == true ? "RootDialog2" : "RootDialog";

    public static Task CloseForm(object form = null, object result = null)
    {
        return Current.Dispatcher.InvokeAsync(() =>
        {
            // The close command bubbles from the form to the dialog host showing it, which closes with the result.
            if (form is IInputElement element && DialogHost.CloseDialogCommand.CanExecute(result, element))
                DialogHost.CloseDialogCommand.Execute(result, element);
            else
                Main?.CloseForm();
        }).Task;
    }

    public static Task ShowToast(string message, bool promote = false, bool inError = false, bool background = false)
    {
        Main?.ShowToast(message, promote);
        return Task.CompletedTask;
    }

    public static Task ShowToast(string title, string detail, bool promote = false) => ShowToast($"{title} {detail}".Trim(), promote);

    public static Task ShowAlert(params string[] lines) => ShowAlert(string.Join(Environment.NewLine, lines.Where(l => !l.IsEmpty())));

    public static async Task ShowAlert(string message, Action onClosed = null)
    {
        // With both dialog hosts busy (a form above a form), the message goes by as a toast.
        await Current.Dispatcher.Invoke(() => Main?._dialog2.IsOpen == true ? ShowToast(message)
            : new MaterialDialog { Message = message }.Show(FreeDialog, R.Close_));
        onClosed?.Invoke();
    }

    /// <summary>Runs the work, then shows <paramref name="message"/> (or the failure).</summary>
    public static async Task ShowAlert(Func<Task> work, string message = null)
    {
        try
        {
            await work();
            if (message is not null) await ShowAlert(message);
        }
        catch (Exception e)
        {
            await ShowError(e);
        }
    }

    public static Task ShowSuccess(string message = null) { ShowToast(message ?? Lang.Saved); return Task.CompletedTask; }

    /// <summary>
    /// Shows the failure: with <paramref name="manualShutdown"/> in a dialog the user closes, else as a toast that goes by itself.
    /// </summary>
    public static Task ShowError(Exception exception = null, bool manualShutdown = true)
    {
        exception?.Log();
        var error = exception is null ? null : MessagingHandler.ToError(exception);
        return ShowError(error ?? new Error { Title = Lang.Something_went_wrong }, manualShutdown);
    }

    public static Task ShowError(Error error, bool manualShutdown = true)
    {
        if (manualShutdown) return ShowAlert(error?.Title, error?.Detail);
        ShowToast(error?.Title, error?.Detail);
        return Task.CompletedTask;
    }

    public static Task ShowError(string message, bool silent = false)
        => silent ? Task.CompletedTask : ShowAlert(message);

    public static Task ShowError(string title, string detail) => ShowAlert(title, detail);

    /// <summary>Asks for a confirmation; <paramref name="onYes"/> runs when it is given.</summary>
    public static async Task Ask(string message, string title = null, string yesLabel = null, Func<Task> onYes = null,
        string noLabel = null, Func<Task> onNo = null)
    {
        var dialog = new MaterialDialog { Title = title, Message = message };
        if (await Current.Dispatcher.Invoke(() => dialog.Show(FreeDialog, yesLabel ?? R.Continue.ToUpper(), noLabel ?? R.CANCEL)))
        {
            if (onYes is not null) await onYes();
        }
        else if (onNo is not null) await onNo();
    }

    public static Task Ask(string message, string title, string yesLabel, Action onYes)
        => Ask(message, title, yesLabel, () => { onYes?.Invoke(); return Task.CompletedTask; });

    #endregion

    #region Running work

    /// <summary>Runs the work; <paramref name="onSuccess"/> follows it, and a failure goes to <paramref name="onError"/> (else it is shown).</summary>
    public static async Task Run(Func<Task> work, Action onSuccess = null, Action<Error> onError = null)
    {
        try
        {
            await work();
            if (onSuccess is not null) await Current.Dispatcher.InvokeAsync(onSuccess);
        }
        catch (Exception e)
        {
            await Fail(e, onError);
        }
    }

    public static Task Run(Action work) => Run(() => { work(); return Task.CompletedTask; });

    /// <summary>Runs a request; its result goes to <paramref name="onSuccess"/>, then <paramref name="onCompleted"/> runs; a failure goes
    /// to <paramref name="onError"/> (else it is shown). The result is handed back too (default after a failure).</summary>
    public static async Task<T> Run<T>(Func<Task<T>> request, Action<T> onSuccess = null, Action onCompleted = null, Action onStarting = null,
        Action<Error> onError = null)
    {
        try
        {
            if (onStarting is not null) await Current.Dispatcher.InvokeAsync(onStarting);
            var result = await request();
            if (onSuccess is not null) await Current.Dispatcher.InvokeAsync(() => onSuccess(result));
            return result;
        }
        catch (Exception e)
        {
            await Fail(e, onError);
            return default;
        }
        finally
        {
            if (onCompleted is not null) await Current.Dispatcher.InvokeAsync(onCompleted);
        }
    }

    public static Task Run<T>(Task<T> request, Action<T> onSuccess = null, Action onCompleted = null, Action onStarting = null,
        Action<Error> onError = null)
        => Run(() => request, onSuccess, onCompleted, onStarting, onError);

    /// <summary>Runs the requests together; their results go to <paramref name="onSuccess"/> once all are in (a failure is shown).</summary>
    public static Task Run<T1, T2>(Func<Task<T1>> first, Func<ValueTask<T2>> second, Action<(T1, T2)> onSuccess)
        => Run(async () =>
        {
            var firstTask = first();
            var secondTask = second().AsTask();
            return (await firstTask, await secondTask);
        }, onSuccess);

    public static Task Run<T1, T2, T3, T4>(Func<Task<T1>> first, Func<Task<T2>> second, Func<Task<T3>> third, Func<Task<T4>> fourth,
        Action<(T1, T2, T3, T4)> onSuccess)
        => Run(async () =>
        {
            var tasks = (first(), second(), third(), fourth());
            return (await tasks.Item1, await tasks.Item2, await tasks.Item3, await tasks.Item4);
        }, onSuccess);

    /// <summary>Streams a list: each item goes to <paramref name="response"/>, then <paramref name="onCompleted"/> runs.</summary>
    public static async Task Run<T>(Func<IAsyncEnumerable<T>> request, Action<T> response = null, Action onCompleted = null,
        Action onStarting = null, Action<Error> onError = null)
    {
        try
        {
            if (onStarting is not null) await Current.Dispatcher.InvokeAsync(onStarting);
            await foreach (var item in request())
                if (response is not null) await Current.Dispatcher.InvokeAsync(() => response(item));
        }
        catch (Exception e)
        {
            await Fail(e, onError);
        }
        finally
        {
            if (onCompleted is not null) await Current.Dispatcher.InvokeAsync(onCompleted);
        }
    }

    /// <summary>
    /// Streams a list into an items control: <paramref name="onBefore"/> gets the list before it fills, <paramref name="add"/> may take
    /// an item itself (returning false keeps it out of the list), <paramref name="onCompleted"/> gets the list once filled and
    /// <paramref name="onError"/> the failure (else it is shown). The other callbacks are run at the same points under the names
    /// their callers give them.
    /// </summary>
    public static async Task Run<T>(ItemsControl control, Func<IAsyncEnumerable<T>> request, IList<T> items = null,
        Action<IList<T>> onBefore = null, Func<T, bool> add = null, Action<IList<T>> onCompleted = null, Action<Error> onError = null,
        Func<T, bool> onItem = null, Action<IList<T>> onAfter = null, Action<IList<T>> onDone = null, Action<IList<T>> onSuccess = null,
        Action<IList<T>> select = null, Action<IList<T>> load = null, Action<IList<T>> load2 = null, Action<IList<T>> selected = null,
        Func<T, bool> predicate = null, Action<IList<T>> callback = null, Action<IList<T>> fetchCompleted = null,
        Action<IList<T>> finished = null, Action<IList<T>> fetched = null, Action<IList<T>> fetchOnSuccess = null)
    {
        var list = items ?? new ObservableCollection<T>();
        await Current.Dispatcher.InvokeAsync(() =>
        {
            onBefore?.Invoke(list);
            control.ItemsSource = list;
        });
        try
        {
            await foreach (var item in request())
            {
                await Current.Dispatcher.InvokeAsync(() =>
                {
                    if (onItem?.Invoke(item) != false && add?.Invoke(item) != false && predicate?.Invoke(item) != false)
                        list.Add(item);
                });
            }
            await Current.Dispatcher.InvokeAsync(() =>
            {
                foreach (var then in new[] { callback, fetchCompleted, onCompleted, onAfter, onSuccess, select, load, load2, selected, finished, fetched, fetchOnSuccess })
                    then?.Invoke(list);
            });
        }
        catch (Exception e)
        {
            await Fail(e, onError);
        }
        finally
        {
            if (onDone is not null) await Current.Dispatcher.InvokeAsync(() => onDone(list));
        }
    }

    /// <summary>Streams a list into an items control; <paramref name="add"/> then adds its own entries to the filled list and
    /// <paramref name="select"/> picks one.</summary>
    public static Task Run<T>(ItemsControl control, Func<IAsyncEnumerable<T>> request, Action<IList<T>> add, Action<IList<T>> select)
        => Run(control, request, onCompleted: list => { add?.Invoke(list); select?.Invoke(list); });

    private static async Task Fail(Exception e, Action<Error> onError)
    {
        if (onError is null) await ShowError(e);
        else await Current.Dispatcher.InvokeAsync(() => onError(MessagingHandler.ToError(e)));
    }

    /// <summary>Shows a progress dialog while the work runs; the work reports through the controller, and <paramref name="onDone"/>
    /// runs once it has succeeded.</summary>
    public static async Task ShowProgress(Func<ProgressController, Task> work, Func<Task> onDone = null, string title = null,
        string message = null, Action onCancel = null, bool isCancelable = false, double maximum = 100, string dialogIdentifier = "RootDialog")
    {
        var controller = new ProgressController { Maximum = maximum, Message = message ?? title };
        var view = ProgressView(controller, title);
        _ = Current.Dispatcher.Invoke(() => DialogHost.Show(view, dialogIdentifier));
        try
        {
            await work(controller);
            await CloseForm(view);
            if (onDone is not null) await onDone();
        }
        catch (Exception e)
        {
            await CloseForm(view);
            await ShowError(e);
        }
    }

    /// <summary>Shows a progress dialog while the items are handled one at a time: <paramref name="handle"/> says whether it took each
    /// one, and <paramref name="onDone"/> gets the number taken once the dialog has closed. <paramref name="source"/> names the screen
    /// in the log when the run fails.</summary>
    public static Task ShowProgress<T>(IAsyncEnumerable<T> items, Func<T, ProgressController, Task<bool>> handle, Action<int> onDone,
        string title, int maximum, string source = null)
    {
        var count = 0;
        return ShowProgress(async controller =>
        {
            try
            {
                await foreach (var item in items)
                {
                    if (await handle(item, controller)) count++;
                    controller.Progress++;
                }
            }
            catch (Exception e)
            {
                WpfLogger.Log(new InvalidOperationException(source, e));
                throw;
            }
        }, () =>
        {
            Current.Dispatcher.Invoke(() => onDone(count));
            return Task.CompletedTask;
        }, title, maximum: maximum);
    }

    /// <summary>Shows a progress dialog while the request runs; <paramref name="onDone"/> gets its result and the dialog's controller.</summary>
    public static Task ShowProgress<T>(Task<T> request, Action<T, ProgressController> onDone, string title = null, string message = null)
        => ShowProgress(async controller => onDone(await request, controller), null, title, message);

    /// <summary>Shows a progress dialog while the work runs; <paramref name="onFinished"/> gets the failure, or null.</summary>
    public static Task ShowProgress(Func<Task> work, Func<Error, Task> onFinished = null, string title = null, string message = null)
        => ShowProgress(async _ =>
        {
            Error error = null;
            try { await work(); }
            catch (Exception e) { error = MessagingHandler.ToError(e); }
            if (onFinished is not null) await onFinished(error);
            else if (error is not null) await ShowError(error);
        }, null, title, message);

    private static UserControl ProgressView(ProgressController controller, string title)
    {
        var bar = new ProgressBar { Height = 6, Width = 320 };
        bar.SetBinding(System.Windows.Controls.Primitives.RangeBase.ValueProperty, nameof(ProgressController.Progress));
        bar.SetBinding(System.Windows.Controls.Primitives.RangeBase.MaximumProperty, nameof(ProgressController.Maximum));
        var text = new TextBlock { TextWrapping = TextWrapping.Wrap };
        text.SetBinding(TextBlock.TextProperty, nameof(ProgressController.Message));
        return new UserControl
        {
            DataContext = controller,
            Content = new StackPanel { Margin = new Thickness(16), Children = { new TextBlock { Text = title, FontWeight = FontWeights.Bold }, text, bar } }
        };
    }

    /// <summary>Runs the work and shows a success toast (or the failure).</summary>
    public static async Task ShowResult(Func<Task> work, string successMessage = null)
    {
        try
        {
            await work();
            await ShowSuccess(successMessage);
        }
        catch (Exception e)
        {
            await ShowError(e);
        }
    }

    #endregion

    #region Realtime

    /// <summary>Calls <paramref name="action"/> for each change notice from the server that passes <paramref name="predicate"/>.</summary>
    public static Disposable On(Func<OperationArg, bool> predicate, Action<OperationArg> action)
        => Get<OperationHub>().On(predicate, arg => Current.Dispatcher.InvokeAsync(() => action(arg)));

    /// <summary>Keeps <paramref name="items"/> in step with the server's change notices of <typeparamref name="T"/>.</summary>
    public static Disposable Subscribe<T, TClient>(ObservableCollection<T> items, Func<OperationArg, bool> predicate = null)
        where T : Model where TClient : ResilientHttpClient<T>
    {
        var entity = EntityKind.Of<T>();
        return On(arg => arg.EntityId is not null && (predicate?.Invoke(arg) ?? arg.Entity == entity), async arg =>
        {
            Id id = arg.EntityId.Value;
            var updated = arg.Action == EntityAction.Delete ? null : await Get<TClient>().ByIdAsync(id).NoThrow();
            UpdateItem(items, id, updated, arg.Action);
        });
    }

    /// <summary>Adds, replaces or removes the item of that id in the list, as the action says.</summary>
    public static void UpdateItem<T>(IList<T> items, Id? id, T updated, EntityAction action, Func<T, T> update = null) where T : Model
    {
        var existing = items.FirstOrDefault(e => e.Id == id);
        if (update is not null)
        {
            update(existing);
            return;
        }
        if (action == EntityAction.Delete || updated is null)
        {
            if (existing is not null) items.Remove(existing);
        }
        else if (existing is null)
            items.Insert(0, updated);
        else
            items[items.IndexOf(existing)] = updated;
    }

    #endregion
}
