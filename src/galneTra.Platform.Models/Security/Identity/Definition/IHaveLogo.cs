/*
 * Holds an optional logo reference of type Id, which is null when there is none.
 */
using galneTra.Platform.Standard.Models.Indentifier;


namespace galneTra.Platform.Models.Security.Identity.Definition
{
    public interface IHaveLogo
    {
        Id? LogoId { get; set; }
    }
}
