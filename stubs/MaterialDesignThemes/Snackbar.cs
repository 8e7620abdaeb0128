// Stand-in for package MaterialDesignThemes: a message queue and the bar that shows its messages one at a time,
// each for the queue's duration, with an optional action button.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace MaterialDesignThemes.Wpf;

public class SnackbarMessageQueue(TimeSpan messageDuration)
{
    private readonly List<(object Content, object ActionContent, Action ActionHandler)> _pending = [];

    internal TimeSpan Duration => messageDuration;

    /// <summary>Raised with true when the queue was cleared, false when a message came in.</summary>
    internal event Action<bool> Changed;

    public bool DiscardDuplicates { get; set; }

    public void Enqueue(object content, object actionContent, Action actionHandler, bool promote)
    {
        if (DiscardDuplicates && _pending.Any(m => Equals(m.Content, content)))
            return;
        _pending.Insert(promote ? 0 : _pending.Count, (content, actionContent, actionHandler));
        Changed?.Invoke(false);
    }

    public void Clear()
    {
        _pending.Clear();
        Changed?.Invoke(true);
    }

    internal bool TryTake(out (object Content, object ActionContent, Action ActionHandler) message)
    {
        message = _pending.FirstOrDefault();
        if (_pending.Count == 0)
            return false;
        _pending.RemoveAt(0);
        return true;
    }
}

public class Snackbar : ContentControl
{
    public static readonly DependencyProperty MessageQueueProperty = DependencyProperty.Register(nameof(MessageQueue), typeof(SnackbarMessageQueue), typeof(Snackbar),
        new PropertyMetadata(null, (d, e) => ((Snackbar)d).OnQueueChanged((SnackbarMessageQueue)e.OldValue, (SnackbarMessageQueue)e.NewValue)));

    private readonly DispatcherTimer _timer = new();

    public Snackbar()
    {
        Visibility = Visibility.Collapsed;
        _timer.Tick += (_, _) => ShowNext();
    }

    public SnackbarMessageQueue MessageQueue { get => (SnackbarMessageQueue)GetValue(MessageQueueProperty); set => SetValue(MessageQueueProperty, value); }

    private void OnQueueChanged(SnackbarMessageQueue oldQueue, SnackbarMessageQueue newQueue)
    {
        if (oldQueue is not null)
            oldQueue.Changed -= OnMessagesChanged;
        if (newQueue is not null)
            newQueue.Changed += OnMessagesChanged;
    }

    private void OnMessagesChanged(bool cleared) => Dispatcher.InvokeAsync(() =>
    {
        if (cleared || Visibility != Visibility.Visible)
            ShowNext();
    });

    private void ShowNext()
    {
        _timer.Stop();
        if (MessageQueue?.TryTake(out var message) != true)
        {
            Visibility = Visibility.Collapsed;
            Content = null;
            return;
        }

        var bar = new DockPanel { Margin = new Thickness(16, 8, 16, 8) };
        if (message.ActionContent is not null)
        {
            var action = new Button { Content = message.ActionContent, Margin = new Thickness(16, 0, 0, 0) };
            action.Click += (_, _) =>
            {
                message.ActionHandler?.Invoke();
                ShowNext();
            };
            DockPanel.SetDock(action, Dock.Right);
            bar.Children.Add(action);
        }
        bar.Children.Add(new ContentPresenter { Content = message.Content, VerticalAlignment = VerticalAlignment.Center });
        Content = bar;
        Visibility = Visibility.Visible;
        // The duration runs without pause and the bar appears at once, whereas the package's
        // snackbar holds a message while the mouse is over it and slides messages in and out.
        _timer.Interval = MessageQueue.Duration;
        _timer.Start();
    }
}
