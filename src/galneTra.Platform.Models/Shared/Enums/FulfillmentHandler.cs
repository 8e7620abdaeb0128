/*
 * Bit flags, one bit per handler, so they combine with |: EmailDelivery|SmsDelivery is 3, and
 * Default 0 sets none.
 */
using System;

namespace galneTra.Platform.Models.Shared.Enums
{
    [Flags]
    public enum FulfillmentHandler:int
    {
        Default = 0,
        EmailDelivery = 1 << 0,
        SmsDelivery = 1 << 1,
        Licensing = 1 << 2,
        Physical = 1 << 3,
        Digital = 1 << 4,
        Doorman = 1 << 5,
        Pickup = 1 << 6,
        SmsContent = 1 << 7,
        EmailContent = 1 << 8,
    }
}
