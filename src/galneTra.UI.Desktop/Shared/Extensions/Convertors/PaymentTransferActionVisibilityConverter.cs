/*
 * Decides whether an Accept or Cancel button for a payment transfer is visible. The converter
 * parameter is compared with the localized label strings, so the XAML must pass exactly those
 * resource values. A button is shown only when the transfer has a pending operation and
 * App.CanWrite grants the needed side. Any other value or parameter collapses the button.
 */
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Processing;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class PaymentTransferActionVisibilityConverter : MarkupExtension, IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is PaymentTransferModel transfer && transfer.Operation is not null)
        {
            if (parameter as string == R.Accept)
            {
                // Accepting needs write access to the receiving target only.
                if (transfer.Operation.State == ActionState.Pending && App.CanWrite(transfer.Target))
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            else if (parameter as string == R.l_Cancel)
            {
                // Either party can cancel, so write access to the source or the target is enough.
                if (transfer.Operation.State == ActionState.Pending && (App.CanWrite(transfer.Source) || App.CanWrite(transfer.Target)))
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        return Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
