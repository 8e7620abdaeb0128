/*
 * Wraps one operation id and passes its progress steps, cancellation and completion to the
 * notification service. Disposing cancels the operation unless Complete or Cancel ran first, so an
 * await using scope left early still ends as cancelled.
 */
using System.Threading.Tasks;
using galneTra.Communication.Standard;

namespace galneTra.Communication.Notifications;

internal class OperationContext : IOperationContext
{
    private readonly NotificationService _notifications;
    private readonly long _operationId;
    /// <summary>
    /// Set only after the service call returns, so if that call throws, disposal still cancels.
    /// </summary>
    private bool _isCompletedOrCancelled;

    internal OperationContext(NotificationService notifications, long operationId)
    {
        _notifications = notifications;
        _operationId = operationId;
    }

    public void Step(string stepName, int? step = null)
    {
        _notifications.ReportProgress(_operationId, stepName, step);
    }

    public void Cancel()
    {
        _notifications.CancelOperation(_operationId);

        _isCompletedOrCancelled = true;
    }

    public void Complete()
    {
        _notifications.CompleteOperation(_operationId);

        _isCompletedOrCancelled = true;
    }

    public ValueTask DisposeAsync()
    {
        // Only an operation never completed or cancelled is cancelled here.
        if (_isCompletedOrCancelled == false)
        {
            _notifications.CancelOperation(_operationId);
        }

        return ValueTask.CompletedTask;
    }
}
