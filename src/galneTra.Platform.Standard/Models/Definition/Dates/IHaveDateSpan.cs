/*
 * Two contracts for an optional, settable expiry timestamp and an optional, settable activation
 * timestamp.
 */
using System;

namespace galneTra.Platform.Standard.Models.Definition.Dates
{
    public interface IExpiresOn
    {
        DateTimeOffset? ExpiresOn { get; set; }
    }

    public interface IActivatedOn
    {
        DateTimeOffset? ActivatedOn { get; set; }
    }
}
