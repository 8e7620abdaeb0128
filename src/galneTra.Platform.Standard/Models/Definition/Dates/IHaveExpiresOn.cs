/*
 * Exposes a read-only expiry; covariant T lets a derived-type expiry pass as its base type.
 */
namespace galneTra.Platform.Standard.Models.Definition.Dates;

public interface IHaveExpiresOn<out T>
{
    T ExpiresOn { get; }
}
