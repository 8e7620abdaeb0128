// Stand-in for package MaterialDesignThemes: DialogHost shows a dialog over its content, found by Identifier, and
// completes the Task of Show when the dialog closes (CloseDialogCommand, IsOpen = false or a click away).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MaterialDesignThemes.Wpf;

public delegate void DialogOpenedEventHandler(object sender, DialogOpenedEventArgs eventArgs);
public delegate void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs);
public delegate void DialogClosedEventHandler(object sender, DialogClosedEventArgs eventArgs);

public class DialogSession(DialogHost owner)
{
    public bool IsEnded { get; internal set; }
    internal object CloseParameter { get; set; }
    public void Close() => owner.Close(null);
    public void Close(object parameter) => owner.Close(parameter);
}

public class DialogOpenedEventArgs(DialogSession session) : RoutedEventArgs
{
    public DialogSession Session { get; } = session;
}

public class DialogClosingEventArgs(DialogSession session, object parameter) : RoutedEventArgs
{
    public DialogSession Session { get; } = session;
    public object Parameter { get; } = parameter;
    public bool IsCancelled { get; private set; }
    public void Cancel() => IsCancelled = true;
}

public class DialogClosedEventArgs(DialogSession session, RoutedEvent routedEvent) : RoutedEventArgs(routedEvent)
{
    public DialogSession Session { get; } = session;
    public object Parameter { get; } = session?.CloseParameter;
}

public class DialogHost : ContentControl
{
    private static readonly List<DialogHost> Hosts = [];

    public static readonly RoutedCommand CloseDialogCommand = new(nameof(CloseDialogCommand), typeof(DialogHost));

    public static readonly DependencyProperty IdentifierProperty = DependencyProperty.Register(nameof(Identifier), typeof(object), typeof(DialogHost));
    public static readonly DependencyProperty DialogContentProperty = DependencyProperty.Register(nameof(DialogContent), typeof(object), typeof(DialogHost));
    public static readonly DependencyProperty CloseOnClickAwayProperty = DependencyProperty.Register(nameof(CloseOnClickAway), typeof(bool), typeof(DialogHost));
    public static readonly DependencyProperty CloseOnClickAwayParameterProperty = DependencyProperty.Register(nameof(CloseOnClickAwayParameter), typeof(object), typeof(DialogHost));
    public static readonly DependencyProperty DialogClosingCallbackProperty = DependencyProperty.Register(nameof(DialogClosingCallback), typeof(DialogClosingEventHandler), typeof(DialogHost));
    public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(DialogHost),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DialogHost)d).OnIsOpenChanged((bool)e.NewValue)));

    private DialogSession _session;
    private TaskCompletionSource<object> _result;
    private DialogClosingEventHandler _closing;
    private DialogClosedEventHandler _closed;

    static DialogHost() => DefaultStyleKeyProperty.OverrideMetadata(typeof(DialogHost), new FrameworkPropertyMetadata(typeof(DialogHost)));

    public DialogHost()
    {
        // Only an open host takes the command, so it bubbles past closed hosts to the one showing the dialog.
        CommandBindings.Add(new CommandBinding(CloseDialogCommand, (_, e) => Close(e.Parameter), (_, e) => e.CanExecute = IsOpen));
        Loaded += (_, _) => Hosts.Add(this);
        Unloaded += (_, _) => Hosts.Remove(this);
    }

    public object Identifier { get => GetValue(IdentifierProperty); set => SetValue(IdentifierProperty, value); }
    public object DialogContent { get => GetValue(DialogContentProperty); set => SetValue(DialogContentProperty, value); }
    public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
    public bool CloseOnClickAway { get => (bool)GetValue(CloseOnClickAwayProperty); set => SetValue(CloseOnClickAwayProperty, value); }
    public object CloseOnClickAwayParameter { get => GetValue(CloseOnClickAwayParameterProperty); set => SetValue(CloseOnClickAwayParameterProperty, value); }

    public DialogClosingEventHandler DialogClosingCallback
    {
        get => (DialogClosingEventHandler)GetValue(DialogClosingCallbackProperty);
        set => SetValue(DialogClosingCallbackProperty, value);
    }

    public static Task<object> Show(object content, object dialogIdentifier) => Show(content, dialogIdentifier, null, null, null);

    public static Task<object> Show(object content, object dialogIdentifier, DialogOpenedEventHandler openedEventHandler,
        DialogClosingEventHandler closingEventHandler, DialogClosedEventHandler closedEventHandler)
    {
        // The first loaded host with an equal Identifier is taken, whereas the package's
        // DialogHost throws when more than one loaded host matches.
        var host = Hosts.FirstOrDefault(h => Equals(h.Identifier, dialogIdentifier))
                   ?? throw new InvalidOperationException($"No loaded DialogHost has the Identifier '{dialogIdentifier}'.");
        if (host.IsOpen)
            throw new InvalidOperationException("The DialogHost is already open.");

        host._closing = closingEventHandler;
        host._closed = closedEventHandler;
        host._result = new TaskCompletionSource<object>();
        host.DialogContent = content;
        var task = host._result.Task;
        host.IsOpen = true;
        openedEventHandler?.Invoke(host, new DialogOpenedEventArgs(host._session));
        return task;
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        if (GetTemplateChild("PART_Overlay") is UIElement overlay)
            overlay.MouseLeftButtonDown += (_, e) =>
            {
                if (e.OriginalSource == overlay && CloseOnClickAway)
                    Close(CloseOnClickAwayParameter);
            };
    }

    internal void Close(object parameter)
    {
        if (!IsOpen)
            return;
        var args = new DialogClosingEventArgs(_session, parameter);
        DialogClosingCallback?.Invoke(this, args);
        _closing?.Invoke(this, args);
        if (args.IsCancelled)
            return;
        _session.CloseParameter = parameter;
        IsOpen = false;
    }

    private void OnIsOpenChanged(bool isOpen)
    {
        if (isOpen)
        {
            _session = new DialogSession(this);
            return;
        }

        var session = _session;
        var closed = _closed;
        var result = _result;
        _session = null;
        _closing = null;
        _closed = null;
        _result = null;
        if (session is null)
            return;
        session.IsEnded = true;
        closed?.Invoke(this, new DialogClosedEventArgs(session, null));
        DialogContent = null;
        result?.TrySetResult(session.CloseParameter);
    }
}
