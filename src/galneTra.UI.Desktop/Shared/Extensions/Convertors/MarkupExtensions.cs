/*
 * Holds the same approval-to-brush rule as ApprovalColorConverter as a static helper that is
 * called directly instead of through a binding. The colors match that converter except for the
 * fallback brush, which is held in a static property.
 */
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Security.Approvals;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public static class MarkupExtensions
{
    /// <summary>
    /// Static, so one value is shared by all callers, and setting it changes the result of every
    /// later call.
    /// </summary>
    public static Brush ApprovedColor { get; set; } =
        new SolidColorBrush(Colors.Transparent);

    internal static object ApprovalBrush(object o)
    {
        if (o is IApproval item)
        {
            var approval = item.Approval;
            Brush? returnValue = ApprovedColor;

            if (approval is not null)
            {
                // A set ApprovedOn wins over the state. With no operation the switch sees null and
                // falls to yellow.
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
}
