/*
 * Colors a bound operation by its action and state. For Activate, Add and Delete a Succeeded state
 * has its own brush: dark green, gray and dark red. Every other action, and every non-succeeded
 * state, goes through the local state-to-brush function. A null value or one that is not an
 * OperationModel gives dark gray.
 */
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Shared.Operations;
using galneTra.Platform.ViewModels.Shared.Operations.Forms;
using System;
using System.Globalization;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class OperationToColorConverter : MarkupExtension, IValueConverter
{
    public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
    {
        var operation = value as OperationModel;

        // The local function captures operation so that the guarded Pending arm can read EndsOn.
        // That arm must stay above the plain Pending arm, because a pending operation whose EndsOn
        // is already before DateTime.Now has to show dark gray instead of dark orange. For
        // example, a pending operation that ended yesterday is gray, and one that ends tomorrow is
        // orange.
        SolidColorBrush SolidColorBrush(ActionState state) => state switch
        {
            ActionState.Pending when (operation?.EndsOn is not null && operation.EndsOn < DateTime.Now) => new SolidColorBrush(Colors.DarkGray),
            ActionState.Pending => new SolidColorBrush(Colors.DarkOrange),
            ActionState.Waiting => new SolidColorBrush(Colors.DarkOrange),
            ActionState.Suspended => new SolidColorBrush(Colors.Green),
            ActionState.Succeeded => new SolidColorBrush(Colors.DarkGreen),
            ActionState.Rejected => new SolidColorBrush(Colors.DarkRed),
            ActionState.Consublated => new SolidColorBrush(Colors.Gray),
            ActionState.Failed => new SolidColorBrush(Colors.DarkGray),
            ActionState.Conflict => new SolidColorBrush(Colors.DarkGray),
            ActionState.Cancelled => new SolidColorBrush(Colors.DarkRed),
            _ => new SolidColorBrush(Colors.DarkRed),
        };

        // A succeeded operation with any other action reaches the local function and gets dark
        // green, the same color as Activate. Add therefore differs from the default by turning
        // gray on success.
        return operation is not null ? operation.Action switch
        {
            EntityAction.Activate => operation.State == ActionState.Succeeded
                                            ? new SolidColorBrush(Colors.DarkGreen)
                                            : SolidColorBrush(operation.State),
            EntityAction.Add => operation.State == ActionState.Succeeded
                                            ? new SolidColorBrush(Colors.Gray)
                                            : SolidColorBrush(operation.State),
            EntityAction.Delete => operation.State == ActionState.Succeeded
                                            ? new SolidColorBrush(Colors.DarkRed)
                                            : SolidColorBrush(operation.State),
            _ => SolidColorBrush(operation.State),
        } : (new SolidColorBrush(Colors.DarkGray));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
