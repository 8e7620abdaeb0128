// Stand-in for package MaterialDesignThemes: the theme dictionary to merge in App.xaml. It holds the brush and style
// keys of the package that the desktop's XAML names, built on the plain WPF styles.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf;

public class BundledTheme : ResourceDictionary
{
    /// <summary>
    /// The colours here are fixed, unlike the package's BundledTheme, which builds its brushes from
    /// its BaseTheme, PrimaryColor and SecondaryColor properties.
    /// </summary>
    public BundledTheme()
    {
        var primary = new SolidColorBrush(Color.FromRgb(0x67, 0x3A, 0xB7));
        this["PrimaryHueMidBrush"] = primary;
        this["MaterialDesignPaper"] = Brushes.White;
        this["MaterialDesignDivider"] = new SolidColorBrush(Color.FromArgb(0x1F, 0, 0, 0));
        this["MaterialDesignValidationErrorBrush"] = new SolidColorBrush(Color.FromRgb(0xF4, 0x43, 0x36));

        var flat = Style<Button>(null, (Control.PaddingProperty, new Thickness(4)), (Control.BackgroundProperty, Brushes.Transparent),
            (Control.BorderThicknessProperty, new Thickness(0)));
        this["MaterialDesignToolButton"] = flat;
        this["MaterialDesignIconButton"] = Style<Button>(flat, (FrameworkElement.WidthProperty, 40.0), (FrameworkElement.HeightProperty, 40.0));
        this["MaterialDesignFloatingActionButton"] = Style<Button>(null, (FrameworkElement.WidthProperty, 56.0), (FrameworkElement.HeightProperty, 56.0),
            (Control.BackgroundProperty, primary), (Control.ForegroundProperty, Brushes.White));
        this["MaterialDesignSubtitle1TextBlock"] = Style<TextBlock>(null, (TextBlock.FontSizeProperty, 16.0));
        this["MaterialDesignFloatingHintTextBox"] = Style<TextBox>(null, (FrameworkElement.MarginProperty, new Thickness(0, 4, 0, 4)));
    }

    private static Style Style<T>(Style basedOn, params (DependencyProperty Property, object Value)[] setters)
    {
        var style = new Style(typeof(T), basedOn);
        foreach (var (property, value) in setters)
            style.Setters.Add(new Setter(property, value));
        return style;
    }
}
