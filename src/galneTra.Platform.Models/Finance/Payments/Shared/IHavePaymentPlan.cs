namespace galneTra.Platform.Models.Finance.Payments.Shared;

/// <summary>
///     Declares a contract for entities that are associated with a payment plan.
/// </summary>
/// <typeparam name="TKey">The type of the unique identifier for entities.</typeparam>
public interface IHavePaymentPlan<out TKey>
{
    /// <summary>
    /// Gets the identifier of the associated payment plan.
    /// </summary>
    TKey PaymentPlanId { get; }
}
