/*
 * Base of the converters used straight from XAML as markup extensions ({conv:Name}): one shared instance per type.
 */
using System.Globalization;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public abstract class ConverterMarkupExtension<T> : MarkupExtension, IValueConverter where T : class, new()
{
    private static T _converter;

    public override object ProvideValue(IServiceProvider serviceProvider) => _converter ??= new T();

    public abstract object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture);

    public abstract object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture);
}
