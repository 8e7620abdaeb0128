/*
 * Shows an element only when a bound date falls before today, for flagging overdue items.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public sealed class PastDueToVisibilityConverter : MarkupExtension, IValueConverter
{
    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // DateTimeOffset is moved to local time so days match the local calendar. Other types
        // count as no date and stay collapsed.
        var date = value switch
        {
            DateTime dt => (DateTime?)dt,
            DateTimeOffset dto => (DateTime?)dto.LocalDateTime,
            _ => null,
        };
        // Only date parts are compared, so a date of today stays collapsed and yesterday becomes
        // visible.
        return date.HasValue && date.Value.Date < DateTime.Today
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return Binding.DoNothing;
    }
}
