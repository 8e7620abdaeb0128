/*
 * Expands an enum value into all its values paired with descriptions, or only their keys, as an
 * items source for lists.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

[ValueConversion(typeof(Enum), typeof(IEnumerable<KeyValuePair<string, Enum>>))]
public class EnumToCollectionConverter : MarkupExtension, IValueConverter
{
    public bool KeysOnly { get; set; }
    public Type EnumType { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            // With no bound value, the first member of EnumType stands in, so null input relies on
            // EnumType being set.
            if (value == null)
                value = Enum.GetValues(EnumType).GetValue(0);

            else if (!(value is Enum))
                throw new ArgumentException(Lang.Value_must_be_an_Enum_type);

            if (KeysOnly)
                return Wpf.GetAllValuesAndDescriptions((Enum)value).Select(e => e.Key);

            return Wpf.GetAllValuesAndDescriptions((Enum)value);
        }
        catch (Exception ex)
        {
            WpfLogger.Log(ex);
            return Enumerable.Empty<KeyValuePair<string, Enum>>();
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
}
