/*
 * Turns an ActionModel into a WPF Visibility so an approval control shows only when its operation
 * passes the time-window, permission, action and state checks; ProvideValue returns the instance
 * itself so markup can use it directly as a converter.
 */
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Communication.Notifications;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class OperationApprovalToVisibilityConverter : MarkupExtension, IValueConverter
{
    /// <summary>
    /// Visible only for a suspended activation inside its optional start/end window, compared in
    /// UTC, when the user holds approve rights on its entity.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The null check on Operation comes first so the later checks never read a null operation;
        // the permission check runs before the action and state tests.
        if (value is ActionModel model && model.Operation is not null
                && (model.Operation.StartOn is null || model.Operation.StartOn <= DateTimeOffset.UtcNow)
                && (model.Operation.EndsOn is null || model.Operation.EndsOn >= DateTimeOffset.UtcNow)
                && App.Has(model.Operation.Entity, EntityAction.Approve)
                && model.Operation.Action == EntityAction.Activate
                && model.Operation.State == ActionState.Suspended)
        {
            return Visibility.Visible;
        }

        // A null value, a non-ActionModel or any failed check collapses the control.
        return Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // One-way only: a two-way binding that writes back throws here.
        throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
