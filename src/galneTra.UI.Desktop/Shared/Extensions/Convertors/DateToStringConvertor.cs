/*
 * Turns a DateTime or DateTimeOffset into humanized relative text in R.Culture, converting in one
 * direction only.
 */
using galneTra.Academics.ViewModels.Resources;
using Humanizer;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class DateToStringConvertor : MarkupExtension, IValueConverter
{
    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
            return string.Empty;

        // A default date counts as unset and yields an empty string, as do null and other types.
        // R.Culture is used instead of the binding's culture argument.
        if (value is DateTimeOffset dateTimeOffset && dateTimeOffset != default)
            return dateTimeOffset.Humanize(culture: R.Culture);

        if (value is DateTime dateTime && dateTime != default)
            return dateTime.Humanize(culture: R.Culture);

        return string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
