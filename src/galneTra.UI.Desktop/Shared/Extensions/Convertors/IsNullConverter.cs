/*
 * Gives true for null, for strings that the EmptyExtensions.IsEmpty check treats as empty, and
 * otherwise false. It is for one-way bindings only.
 */
using System.Globalization;
using System.Windows.Data;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class IsNullConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// Strings go through EmptyExtensions.IsEmpty. Any other value is true only when it is
		// null.
		if (!(value is string str))
		{
			return value == null;
		}
		return galneTra.Platform.Standard.Extensions.EmptyExtensions.IsEmpty(str);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new InvalidOperationException(galneTra.Platform.Standard.Lang.IsNullConverter_can_only_be_used_OneWay);
	}
}
