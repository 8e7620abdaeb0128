using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using Humanizer;
using System.Globalization;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class QuantityFormatConverter : IValueConverter
{
    public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The parameter holds the noun to quantify; without one the converter returns an empty
        // string whatever the value.
        var str = parameter?.ToString();

        if (str.IsEmpty())
            return string.Empty;

        if (value is int num)
        {
            // Zero is written as the localised "none" plus the noun instead of a pluralised count;
            // other ints and doubles go through Humanizer's ToQuantity.
            return num == 0
                       ? $"{Lang.None} {str}"
                       : str!.ToQuantity(num);
        }

        if (value is double d)
        {
            return Math.Abs(d - 0) <= 0 ? $"{Lang.None} {str}" : str!.ToQuantity(d);
        }

        // Types other than int and double show just the noun.
        return str;
    }

    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
