/*
 * A view header control that shows a title, icon, elevation, state and optional menu content, all
 * held in dependency properties with defaults, and binds its inner layout to itself. A left
 * double-click on the header, or the click handler, raises OnDoubleClick and marks the event
 * handled, so ancestors do not also react.
 */
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Input;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public partial class ViewTitle
{
    public static readonly DependencyProperty TitleProperty = DependencyProperty
        .Register(
            nameof(Title),
            typeof(string),
            typeof(ViewTitle));

    public static readonly DependencyProperty IconProperty = DependencyProperty
        .Register(
            nameof(Icon),
            typeof(PackIconKind),
            typeof(ViewTitle),
            new PropertyMetadata(PackIconKind.ViewGridOutline));

    /// <summary>
    /// Defaults to Dp0, and Icon above defaults to ViewGridOutline, so a header with neither value
    /// set still renders with a known look.
    /// </summary>
    public static readonly DependencyProperty ElevationProperty = DependencyProperty
        .Register(
            nameof(Elevation),
            typeof(Elevation),
            typeof(ViewTitle),
            new PropertyMetadata(Elevation.Dp0));

    public static readonly DependencyProperty UxStateProperty = DependencyProperty
        .Register(
            nameof(UxState),
            typeof(UxState),
            typeof(ViewTitle),
            new PropertyMetadata(UxState.Loaded));

    /// <summary>
    /// Typed as object so any content, such as a button or a menu element, can be placed in the
    /// header's menu slot.
    /// </summary>
    public static readonly DependencyProperty MenuProperty = DependencyProperty
        .Register(
            nameof(Menu),
            typeof(object),
            typeof(ViewTitle));

    public static readonly RoutedEvent DoubleClickEvent = EventManager
        .RegisterRoutedEvent(
            "DoubleClick",
            RoutingStrategy.Bubble,
            typeof(Action),
            typeof(ViewTitle));

    public ViewTitle()
    {
        InitializeComponent();
        // Setting the DataContext on the inner root keeps the control's own DataContext inherited
        // from its parent, so consumer bindings on Title or Menu still resolve against the hosting
        // view.
        _layout_root.DataContext = this;
    }

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public PackIconKind Icon
    {
        get => (PackIconKind)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public Elevation Elevation
    {
        get => (Elevation)GetValue(ElevationProperty);
        set => SetValue(ElevationProperty, value);
    }

    public UxState UxState
    {
        get => (UxState)GetValue(UxStateProperty);
        set => SetValue(UxStateProperty, value);
    }

    public object? Menu
    {
        get => GetValue(MenuProperty);
        set => SetValue(MenuProperty, value);
    }

    public event Action? OnDoubleClick;

    /// <summary>
    /// Marking the event handled first stops it from bubbling further, then plain CLR subscribers
    /// to OnDoubleClick are notified with no arguments.
    /// </summary>
    protected virtual void OnDoubleClick_OnClick(object sender, RoutedEventArgs e)
    {
        e.Handled = true;
        OnDoubleClick?.Invoke();
    }

    private void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Fires only on the second press of a left-button sequence: ClickCount 2 matches, but a
        // fast third press reports ClickCount 3 and is ignored, as is any right or middle
        // double-click.
        if (e.ChangedButton is MouseButton.Left && e.ClickCount is 2)
        {
            e.Handled = true;
            OnDoubleClick?.Invoke();
        }
    }
}
