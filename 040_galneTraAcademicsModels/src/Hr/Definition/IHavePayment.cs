namespace galneTra.Academics.Models.Hr.Definition;
/// <summary>
/// Read-only payment key contract.
/// </summary>
public interface IHavePayment<TKey>
{
	TKey PaymentId { get; }
}
