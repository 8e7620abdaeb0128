/*
 * Maps a percentage to the full size given in the converter parameter minus that share, never
 * going above the full size.
 */
using System.Globalization;
using System.Windows.Data;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

internal class InversePercentageConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// A null value counts as 0 percent, and a missing parameter gives a full size of 0.
		double percent = (double)(value ?? 0.0);
		string parameterText = parameter?.ToString() ?? 0.ToString();
		double full = double.Parse(parameterText);
		// For example, parameter 200 and value 25 give 200 - 2 × 25 = 150. A value of 0 or less
		// gives back the full 200.
		double reduced = full - full / 100.0 * percent;
		if (!(reduced < full))
		{
			return full;
		}
		return reduced;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return null;
	}
}
