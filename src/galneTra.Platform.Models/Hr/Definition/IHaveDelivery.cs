/*
 * Exposes a read-only delivery key whose type the implementer chooses.
 */
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.AspNetCore.Http;


namespace galneTra.Platform.Models.Hr.Definition;
public interface IHaveDelivery<TKey>
{
    TKey DeliveryId { get; }
}
