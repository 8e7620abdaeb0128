/*
 * Sizes each tab from values[0], a TabControl, by splitting its ActualWidth evenly among its items
 * and taking off 6. For example, 600 wide with 3 tabs gives 200 - 5 = 195, and the method returns
 * 194.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class TabSizeConverter : IMultiValueConverter
{
    object IMultiValueConverter.Convert(object[] values, Type targetType, object? parameter, CultureInfo culture)
    {
        var control = values[0] as TabControl;

        var widthPerTab = control?.ActualWidth / control?.Items.Count;
        var tabWidth =  widthPerTab - 5;
        // A width of 1 or less becomes 0. If values[0] is not a TabControl, the lifted arithmetic
        // is null and null is returned.
        return tabWidth <= 1 ? 0 : tabWidth - 1;
    }

    object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
