/*
 * Gives true only when the bound value, which must be a boxed double, is strictly greater than
 * zero.
 */
using System.Globalization;
using System.Windows.Data;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class IsPositiveConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// Zero, negative values and NaN all fail this comparison and give false.
		if (!((double)value > 0.0))
		{
			return false;
		}
		return true;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
