/*
 * Contract for an SMS sender that reports its provider and asynchronously sends one message,
 * returning an ActionDelivery.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Communication.Standard.Defs;

public interface ISmsVendor
{
    Platform.Standard.Models.Shared.Enums.SmsProvider Vendor { get; }
    Task<Platform.Standard.Models.Processing.ActionDelivery> Send(String number, String from, String body, CancellationToken cancellation);
}
