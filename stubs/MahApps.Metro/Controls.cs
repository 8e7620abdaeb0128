// Stand-in for package MahApps.Metro: a window that shows its right window commands above the content and its
// flyouts over it; a flyout opens and closes with IsOpen and reports both through routed events.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/controls", "mah")]

namespace MahApps.Metro.Controls;

public class MetroWindow : Window
{
    public static readonly DependencyProperty RightWindowCommandsProperty = DependencyProperty.Register(nameof(RightWindowCommands), typeof(WindowCommands), typeof(MetroWindow));
    public static readonly DependencyProperty FlyoutsProperty = DependencyProperty.Register(nameof(Flyouts), typeof(FlyoutsControl), typeof(MetroWindow));

    static MetroWindow() => DefaultStyleKeyProperty.OverrideMetadata(typeof(MetroWindow), new FrameworkPropertyMetadata(typeof(MetroWindow)));

    public WindowCommands RightWindowCommands { get => (WindowCommands)GetValue(RightWindowCommandsProperty); set => SetValue(RightWindowCommandsProperty, value); }
    public FlyoutsControl Flyouts { get => (FlyoutsControl)GetValue(FlyoutsProperty); set => SetValue(FlyoutsProperty, value); }
}

public class WindowCommands : ItemsControl
{
    static WindowCommands() => DefaultStyleKeyProperty.OverrideMetadata(typeof(WindowCommands), new FrameworkPropertyMetadata(typeof(WindowCommands)));
}

public class FlyoutsControl : ItemsControl
{
    static FlyoutsControl() => DefaultStyleKeyProperty.OverrideMetadata(typeof(FlyoutsControl), new FrameworkPropertyMetadata(typeof(FlyoutsControl)));
}

public enum Position { Left, Right, Top, Bottom }

public class Flyout : HeaderedContentControl
{
    public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(nameof(Position), typeof(Position), typeof(Flyout),
        new PropertyMetadata(Position.Left, (d, _) => ((Flyout)d).Dock()));
    public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(Flyout),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, _) => ((Flyout)d).OnIsOpenChanged()));
    public static readonly RoutedEvent IsOpenChangedEvent = EventManager.RegisterRoutedEvent(nameof(IsOpenChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Flyout));
    public static readonly RoutedEvent ClosingFinishedEvent = EventManager.RegisterRoutedEvent(nameof(ClosingFinished), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Flyout));

    static Flyout() => DefaultStyleKeyProperty.OverrideMetadata(typeof(Flyout), new FrameworkPropertyMetadata(typeof(Flyout)));

    public Flyout()
    {
        Visibility = Visibility.Collapsed;
        Dock();
    }

    public Position Position { get => (Position)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
    public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }

    public event RoutedEventHandler IsOpenChanged { add => AddHandler(IsOpenChangedEvent, value); remove => RemoveHandler(IsOpenChangedEvent, value); }
    public event RoutedEventHandler ClosingFinished { add => AddHandler(ClosingFinishedEvent, value); remove => RemoveHandler(ClosingFinishedEvent, value); }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        if (GetTemplateChild("PART_CloseButton") is Button close)
            close.Click += (_, _) => IsOpen = false;
    }

    private void Dock()
    {
        HorizontalAlignment = Position switch { Position.Left => HorizontalAlignment.Left, Position.Right => HorizontalAlignment.Right, _ => HorizontalAlignment.Stretch };
        VerticalAlignment = Position switch { Position.Top => VerticalAlignment.Top, Position.Bottom => VerticalAlignment.Bottom, _ => VerticalAlignment.Stretch };
    }

    private void OnIsOpenChanged()
    {
        // The flyout appears and disappears at once, with no slide animation in either direction,
        // whereas the MahApps flyout slides in when it opens as well as out when it closes.
        Visibility = IsOpen ? Visibility.Visible : Visibility.Collapsed;
        RaiseEvent(new RoutedEventArgs(IsOpenChangedEvent, this));
        // The real flyout animates its close; here the close ends on the next dispatcher turn, so handlers added
        // right after IsOpen = false still hear it.
        if (!IsOpen)
            Dispatcher.InvokeAsync(() => RaiseEvent(new RoutedEventArgs(ClosingFinishedEvent, this)), DispatcherPriority.Background);
    }
}
