/*
 * Exposes a read-only RRule value held by the implementing record.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models.Indentifier;



namespace galneTra.Platform.Models.Hr.Definition
{
    public interface IHaveRRule
    {
        RRule RRule { get; }
    }
}
