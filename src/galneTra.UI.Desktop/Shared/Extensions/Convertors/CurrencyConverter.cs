/*
 * Formats an amount as two-decimal currency text, using a culture named by the second bound value
 * of a multi-binding.
 */
using galneTra.Platform.Standard.Extensions;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class CurrencyConverter : MarkupExtension, IMultiValueConverter
{
    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    public object? Convert(object?[] values, Type targetType, object? parameter, CultureInfo culture)
    {
        var cultureName = values[1]?.ToString();
        // A null or empty culture name falls back to en-US, so an amount of 1234.5 then renders as
        // $1,234.50.
        if (cultureName.IsEmpty()) cultureName = "en-US";
        return string.Format(new CultureInfo(cultureName), "{0:C2}", values[0]);
    }

    public object?[] ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
