/*
 * Exposes a read-only delivery key of any key type.
 */
namespace galneTra.Academics.Models.Hr.Definition;

public interface IHaveDelivery<TKey>
{
	TKey DeliveryId { get; }
}
