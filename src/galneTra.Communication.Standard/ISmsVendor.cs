/*
 * Describes a text-message vendor by its provider kind, rating and served countries, with a
 * cancellable send that returns the delivery result.
 */
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Communication.Standard;

public interface ISmsVendor
{
    SmsProvider Provider { get; }
    int         Rating   { get; }

    Country[] Countries { get; }

    Task<ActionDelivery> Send(string number, string from, string body, CancellationToken cancellation);
} 
