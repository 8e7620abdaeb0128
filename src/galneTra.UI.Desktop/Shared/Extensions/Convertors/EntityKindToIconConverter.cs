/*
 * Picks a Material Design icon for an entity kind by matching the bound value's text, so an enum
 * and a string with the same name both work.
 */
using MaterialDesignThemes.Wpf;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class EntityKindToIconConverter : MarkupExtension, IValueConverter
{
    public override object ProvideValue(IServiceProvider serviceProvider) => this;
    /// <summary>
    /// Null or an unlisted name falls back to SitemapOutline. For example, a value whose text is
    /// "Invoice" gives the Invoice icon.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString() switch
    {
        "Organization" => PackIconKind.Office,
        "Track" => PackIconKind.GraphOutline,
        "Group" => PackIconKind.AccountGroup,
        "PaymentPlan" => PackIconKind.HandCoinOutline,
        "Enrollment" => PackIconKind.ClipboardAccountOutline,
        "Invoice" => PackIconKind.Invoice,
        "Payment" => PackIconKind.PaymentMultiple,
        _ => PackIconKind.SitemapOutline,
    };
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
