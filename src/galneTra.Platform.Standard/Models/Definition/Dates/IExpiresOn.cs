/*
 * Exposes a settable expiry date of a type the implementer chooses.
 */
namespace galneTra.Platform.Standard.Models.Definition.Dates;

public interface IExpiresOn<TDate>
{
    public TDate ExpiresOn { get; set; }
}
