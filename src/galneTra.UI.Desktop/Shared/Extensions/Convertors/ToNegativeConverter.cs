/*
 * Negates a bound number for display. A MoneyModel is copied into a new instance with the opposite
 * Value and the same Currency and Country. Decimal, double and int values are negated, null passes
 * through, and any other type throws.
 */
using galneTra.Platform.Standard.Models.Currencies;
using System.Globalization;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class ToNegativeConverter : MarkupExtension, IValueConverter
{
    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The int arm is checked, so int.MinValue throws OverflowException instead of wrapping to
        // itself.
        return value switch
        {
            null => null,
            MoneyModel money => new MoneyModel
            {
                Value = -money.Value,
                Currency = money.Currency,
                Country = money.Country
            },
            decimal dec => -dec,
            double dou => -dou,
            int int32 => checked(-int32),
            _ => throw new NotImplementedException(),
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
