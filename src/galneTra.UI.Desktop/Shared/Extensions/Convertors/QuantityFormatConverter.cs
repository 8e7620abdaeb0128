/*
 * Turns a number and a noun passed as the parameter into text using Humanizer's ToQuantity. A zero
 * count becomes the localized None word followed by the noun. An empty noun gives an empty string,
 * and a value that is neither int nor double returns the noun alone.
 */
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
        var noun = parameter?.ToString();

        if (noun.IsEmpty())
            return string.Empty;

        if (value is int count)
        {
            return count == 0
                       ? $"{Lang.None} {noun}"
                       : noun!.ToQuantity(count);
        }

        if (value is double d)
        {
            // This test is true only for a value of exactly zero, which includes negative zero.
            return Math.Abs(d - 0) <= 0 ? $"{Lang.None} {noun}" : noun!.ToQuantity(d);
        }

        return noun;
    }

    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
