// Stand-in for package MaterialDesignThemes: the attached properties the desktop's XAML sets (hint text, field decoration, elevation).
using System.Windows;

namespace MaterialDesignThemes.Wpf;

public static class HintAssist
{
    public static readonly DependencyProperty HintProperty =
        DependencyProperty.RegisterAttached("Hint", typeof(object), typeof(HintAssist), new PropertyMetadata(null, OnHintChanged));

    public static readonly DependencyProperty IsFloatingProperty =
        DependencyProperty.RegisterAttached("IsFloating", typeof(bool), typeof(HintAssist), new PropertyMetadata(false));

    public static object GetHint(DependencyObject element) => element.GetValue(HintProperty);
    public static void SetHint(DependencyObject element, object value) => element.SetValue(HintProperty, value);
    public static bool GetIsFloating(DependencyObject element) => (bool)element.GetValue(IsFloatingProperty);
    public static void SetIsFloating(DependencyObject element, bool value) => element.SetValue(IsFloatingProperty, value);

    // Without the real floating label the hint is shown as the field's tooltip, unless the field has its own.
    private static void OnHintChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is FrameworkElement field && (field.ToolTip is null || Equals(field.ToolTip, e.OldValue)))
            field.ToolTip = e.NewValue;
    }
}

public static class TextFieldAssist
{
    public static readonly DependencyProperty DecorationVisibilityProperty =
        DependencyProperty.RegisterAttached("DecorationVisibility", typeof(Visibility), typeof(TextFieldAssist), new PropertyMetadata(Visibility.Visible));

    public static Visibility GetDecorationVisibility(DependencyObject element) => (Visibility)element.GetValue(DecorationVisibilityProperty);
    public static void SetDecorationVisibility(DependencyObject element, Visibility value) => element.SetValue(DecorationVisibilityProperty, value);
}

/// <summary>
/// Only Dp0 is declared here, whereas the package's Elevation also has raised levels such as Dp2
/// and Dp8.
/// </summary>
public enum Elevation { Dp0 }

public static class ElevationAssist
{
    public static readonly DependencyProperty ElevationProperty =
        DependencyProperty.RegisterAttached("Elevation", typeof(Elevation), typeof(ElevationAssist), new PropertyMetadata(Elevation.Dp0));

    public static Elevation GetElevation(DependencyObject element) => (Elevation)element.GetValue(ElevationProperty);
    public static void SetElevation(DependencyObject element, Elevation value) => element.SetValue(ElevationProperty, value);
}
