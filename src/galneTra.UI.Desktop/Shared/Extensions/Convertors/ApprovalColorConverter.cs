/*
 * Picks a highlight brush for a bound item that implements IApproval. Non-approval values, items
 * with no approval and approved items all get ApprovedColor. For an unapproved item the operation
 * state sets the color: pending is red, declined is gray, and any other or missing state is
 * yellow.
 */
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Security.Approvals;
using System.Globalization;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class ApprovalColorConverter : MarkupExtension, IValueConverter
{
    /// <summary>
    /// Settable from XAML. The transparent default leaves approved items without a highlight.
    /// </summary>
    public Brush ApprovedColor { get; set; } =
        new SolidColorBrush(Colors.Transparent);

    public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is IApproval item)
        {
            var approval = item.Approval;
            Brush? returnValue = ApprovedColor;

            if (approval is not null)
            {
                // ApprovedOn takes priority over the operation state, so a dated approval gets
                // ApprovedColor even when its operation is Declined. A null Operation makes the
                // switch input null, which matches the discard arm and gives yellow.
                returnValue = approval.ApprovedOn.HasValue ? ApprovedColor
                                : approval.Operation?.State switch
                                {
                                    ActionState.Pending => new SolidColorBrush(Colors.Red),
                                    ActionState.Declined => new SolidColorBrush(Colors.Gray),
                                    _ => new SolidColorBrush(Colors.Yellow),
                                };
            }

            return returnValue;
        }

        return ApprovedColor;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
