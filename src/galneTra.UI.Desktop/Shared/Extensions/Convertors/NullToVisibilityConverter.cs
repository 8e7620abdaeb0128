using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

/// <summary>
/// This can be used convert a null value to a visibility
/// </summary>
public sealed class NullToVisibilityConverter : MarkupExtension, IValueConverter
{
    public override object ProvideValue(IServiceProvider serviceProvider) => this;
    /// <summary>
    /// Gets or sets the value returned when object is Null
    /// </summary>
    public Visibility Null { get; set; } = Visibility.Collapsed;
    /// <summary>
    /// Gets or sets the value returned when object is Not Null
    /// </summary>
    public Visibility NotNull { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Empty Ids, blank strings, false, zero int, long or decimal, and default DateTime all
        // count as null. Other types, such as double, always get NotNull, which defaults to
        // Visible.
        return value switch
        {
            Id id when id.IsEmpty => Null,
            string s when string.IsNullOrWhiteSpace(s) => Null,
            bool b when !b => Null,
            int i when i == 0 => Null,
            long l when l == 0 => Null,
            decimal m when m == 0 => Null,
            DateTime d when d == default => Null,
            null => Null,
            _ => NotNull,
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
