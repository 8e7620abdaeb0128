/*
 * Maps a bound boolean to the opposite visibility, and converts in one direction only.
 */
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class BooleanToInverseVisibilityConverter : ConverterMarkupExtension<BooleanToInverseVisibilityConverter>
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Only an actual true hides the element. Null, false or any non-bool value shows it, and
        // Hidden keeps the element's layout space.
        if (value is not bool b || !b)
            return Visibility.Visible;
        return Visibility.Hidden;
    }

    public override object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return Binding.DoNothing;
    }
}
