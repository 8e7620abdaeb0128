/*
 * Sorts ActionState values into successful and failed outcomes. A state in either group counts as
 * completed, and every other state, including any not named in either switch, is transitional.
 */
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.Standard.Extensions;

public static class OperationExtensions
{
    public static bool IsCompleted(this ActionState state)
    {
        return state.IsOk() || state.IsFailure();
    }

    public static bool IsOk(this ActionState state)
    {
        return state switch
        {
            ActionState.Processed or ActionState.Approved or ActionState.Completed
                or ActionState.Authorized or ActionState.Accepted or ActionState.Succeeded
                or ActionState.Delivered or ActionState.Fulfilled or ActionState.PaymentSucceeded => true,

            _ => false
        };
    }

    public static bool IsFailure(this ActionState state)
    {
        return state switch
        {
            ActionState.Unauthorized or ActionState.Cancelled or ActionState.Rejected
                or ActionState.TimedOut or ActionState.Shutdown or ActionState.Failed
                or ActionState.PaymentFailed or ActionState.Stopped => true,

            _ => false
        };
    }

    public static bool IsTransitional(this ActionState state)
    {
        // Holds only while a state is in neither list, so a newly added enum member stays
        // transitional until it is put into one.
        return !state.IsCompleted();
    }
}
