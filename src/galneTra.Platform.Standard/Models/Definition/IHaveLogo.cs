/*
 * Exposes a settable, nullable Id for an item's logo.
 */
namespace galneTra.Platform.Standard.Models.Definition;

using galneTra.Platform.Standard.Models.Identifier;

public interface IHaveLogo
{
    Id? LogoId { get; set; }
}
