/*
 * Carries a settable long CorrelationId on the implementing record.
 */
using galneTra.Platform.Standard.Models.Indentifier;


namespace galneTra.Platform.Models.Security.Identity.Definition
{
    public interface IHaveCorrelation
    {
        long CorrelationId { get; set; }
    }
}
