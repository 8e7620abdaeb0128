using System.Globalization;
using System.Windows.Data;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

/// <summary>
/// Returns parameter reduced by value percent, but never more than parameter. With parameter 200
/// and value 25 it returns 150. A negative value returns 200.
/// </summary>
internal class InversePercentageConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// A null value counts as 0. A non-double value throws on the cast.
		double num = (double)(value ?? ((object)0.0));
		string s = parameter?.ToString() ?? 0.ToString();
		double num2 = double.Parse(s);
		double num3 = num2 - num2 / 100.0 * num;
		if (!(num3 < num2))
		{
			return num2;
		}
		return num3;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return null;
	}
}
