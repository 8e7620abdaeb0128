/*
 * Exposes a settable photo Id, the non-nullable form of IHaveOptionalPhoto.
 */
namespace galneTra.Platform.Standard.Models.Definition;

using galneTra.Platform.Standard.Models.Identifier;

public interface IHavePhoto
{
    Id PhotoId { get; set; }
}
