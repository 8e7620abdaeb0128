/*
 * Formats a byte count as a readable size string for bindings. Declaring it as a markup extension
 * lets XAML create it inline, with no resource entry.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using galneTra.Academics.ViewModels.Resources;
using Humanizer;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public class FileSizeToStringConvertor : MarkupExtension, IValueConverter
{
	public override object ProvideValue(IServiceProvider serviceProvider) => this;

	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		if (value is null) return string.Empty;
		// Only a boxed `long` is formatted; an `int` or any other type gives an empty string. The
		// text uses `R.Culture`, not the binding's `culture` argument, e.g. 2048 becomes "2 KB".
		if (value is long time)
		{
			return time.Bytes().Humanize(R.Culture);
		}
		return string.Empty;
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// One-way only; a binding that writes back will throw.
		throw new NotSupportedException();
	}
}
