/*
 * Exposes a read-only RRule value held by the implementing record.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Models.Calendar;



namespace galneTra.Platform.Models.Hr.Definition
{
    public interface IHaveRRule
    {
        RRule RRule { get; }
    }
}
