using System.Globalization;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

/// <summary>
/// Represents a <see cref="IValueConverter"/> returns a number as a color
/// </summary>
public class NumberToColorConverter : MarkupExtension, IValueConverter
{
    /// <summary>
    /// Converts a <see cref="decimal"/> to a <see cref="SolidColorBrush"/>
    /// </summary>
    /// <param name="value">A <see cref="decimal"/> to convert</param>
    /// <param name="parameter">The max value. The minimum being 0 by default</param>
    public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
    {
        // With a maximum given, the colour shifts from green towards red as the value nears it; a
        // null or non-decimal value counts as 0.
        if (parameter is not null)
        {
            var sum = (value as decimal?) ?? 0;
            var min = 0;
            var max = (decimal)parameter;

            var ratio = (sum - min) / (max - min);
            // Scales the ratio to 0..120, so half the maximum (ratio 0.5) gives 60, i.e. RGB(60,
            // 195, 0).
            var red = Math.Clamp(ratio * 120, 0, 255);
            return new SolidColorBrush(Color.FromRgb((byte)red, (byte)(255 - red), 0));
        }

        // Without a maximum only the sign matters: zero or more is dark green, negative or null is
        // dark red.
        return value is not null && (decimal)value >= 0 ? new SolidColorBrush(Colors.DarkGreen) : new SolidColorBrush(Colors.DarkRed);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
