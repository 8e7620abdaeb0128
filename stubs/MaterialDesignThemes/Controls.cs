// Stand-in for package MaterialDesignThemes: icon, badge, colour zone, popup box, chip and card controls over plain
// WPF; their looks are in Themes/Generic.xaml.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace MaterialDesignThemes.Wpf;

/// <summary>Draws the name of its kind: the glyph paths are not part of the stand-in.</summary>
public class PackIcon : Control
{
    public static readonly DependencyProperty KindProperty = DependencyProperty.Register(nameof(Kind), typeof(PackIconKind), typeof(PackIcon));

    static PackIcon() => DefaultStyleKeyProperty.OverrideMetadata(typeof(PackIcon), new FrameworkPropertyMetadata(typeof(PackIcon)));

    public PackIconKind Kind { get => (PackIconKind)GetValue(KindProperty); set => SetValue(KindProperty, value); }
}

public class Badged : ContentControl
{
    public static readonly DependencyProperty BadgeProperty = DependencyProperty.Register(nameof(Badge), typeof(object), typeof(Badged));

    static Badged() => DefaultStyleKeyProperty.OverrideMetadata(typeof(Badged), new FrameworkPropertyMetadata(typeof(Badged)));

    public object Badge { get => GetValue(BadgeProperty); set => SetValue(BadgeProperty, value); }
}

public enum ColorZoneMode { Standard, PrimaryMid }

public class ColorZone : ContentControl
{
    public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(nameof(Mode), typeof(ColorZoneMode), typeof(ColorZone));

    public ColorZoneMode Mode { get => (ColorZoneMode)GetValue(ModeProperty); set => SetValue(ModeProperty, value); }
}

public class Card : ContentControl;

public enum PopupBoxPlacementMode { TopAndAlignCentres, BottomAndAlignRightEdges }

/// <summary>A toggle showing ToggleContent that opens a popup holding PopupContent (the XAML child).</summary>
[ContentProperty(nameof(PopupContent))]
public class PopupBox : ContentControl
{
    public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register(nameof(PopupContent), typeof(object), typeof(PopupBox));
    public static readonly DependencyProperty ToggleContentProperty = DependencyProperty.Register(nameof(ToggleContent), typeof(object), typeof(PopupBox));
    public static readonly DependencyProperty StaysOpenProperty = DependencyProperty.Register(nameof(StaysOpen), typeof(bool), typeof(PopupBox));
    public static readonly DependencyProperty PlacementModeProperty = DependencyProperty.Register(nameof(PlacementMode), typeof(PopupBoxPlacementMode), typeof(PopupBox),
        new PropertyMetadata(PopupBoxPlacementMode.BottomAndAlignRightEdges));
    public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(PopupBox),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    static PopupBox() => DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupBox), new FrameworkPropertyMetadata(typeof(PopupBox)));

    public object PopupContent { get => GetValue(PopupContentProperty); set => SetValue(PopupContentProperty, value); }
    public object ToggleContent { get => GetValue(ToggleContentProperty); set => SetValue(ToggleContentProperty, value); }
    public bool StaysOpen { get => (bool)GetValue(StaysOpenProperty); set => SetValue(StaysOpenProperty, value); }
    public PopupBoxPlacementMode PlacementMode { get => (PopupBoxPlacementMode)GetValue(PlacementModeProperty); set => SetValue(PlacementModeProperty, value); }
    public bool IsPopupOpen { get => (bool)GetValue(IsPopupOpenProperty); set => SetValue(IsPopupOpenProperty, value); }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // Only above or below is set here, so the centre or right-edge alignment that the mode
        // names is not applied as the package's PopupBox does.
        if (GetTemplateChild("PART_Popup") is Popup popup)
            popup.Placement = PlacementMode == PopupBoxPlacementMode.TopAndAlignCentres
                ? System.Windows.Controls.Primitives.PlacementMode.Top
                : System.Windows.Controls.Primitives.PlacementMode.Bottom;
    }
}

/// <summary>A button that, when IsDeletable, shows a delete button raising DeleteClick.</summary>
public class Chip : Button
{
    public static readonly DependencyProperty IsDeletableProperty = DependencyProperty.Register(nameof(IsDeletable), typeof(bool), typeof(Chip));
    public static readonly RoutedEvent DeleteClickEvent = EventManager.RegisterRoutedEvent(nameof(DeleteClick), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Chip));

    static Chip() => DefaultStyleKeyProperty.OverrideMetadata(typeof(Chip), new FrameworkPropertyMetadata(typeof(Chip)));

    public bool IsDeletable { get => (bool)GetValue(IsDeletableProperty); set => SetValue(IsDeletableProperty, value); }

    public event RoutedEventHandler DeleteClick { add => AddHandler(DeleteClickEvent, value); remove => RemoveHandler(DeleteClickEvent, value); }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        if (GetTemplateChild("PART_DeleteButton") is ButtonBase delete)
            delete.Click += (_, e) =>
            {
                e.Handled = true;
                RaiseEvent(new RoutedEventArgs(DeleteClickEvent, this));
            };
    }
}
