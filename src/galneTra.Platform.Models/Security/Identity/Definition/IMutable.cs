/*
 * Carries a settable IsMutable flag on the implementing record.
 */
namespace galneTra.Platform.Models.Security.Identity.Definition;

public interface IMutable
{
    bool IsMutable { get; set; }
}
