/*
 * Exposes a read-only payment key whose type the implementer chooses.
 */
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.AspNetCore.Http;


namespace galneTra.Platform.Models.Hr.Definition;
public interface IHavePayment<TKey>
{
    TKey PaymentId { get; }
}
