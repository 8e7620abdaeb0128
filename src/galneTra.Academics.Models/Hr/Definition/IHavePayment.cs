namespace galneTra.Academics.Models.Hr.Definition;
/// <summary>
/// Read-only payment key contract.
/// </summary>
public interface IHavePayment<TKey>
{
	TKey PaymentId { get; }
}

/// <summary>The payment plan key as a long.</summary>
public interface IHavePaymentPlan : galneTra.Platform.Models.Finance.Payments.Shared.IHavePaymentPlan<long>;
