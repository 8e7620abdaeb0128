/*
 * Exposes a settable photo Id that may be null.
 */
namespace galneTra.Platform.Standard.Models.Definition;

using galneTra.Platform.Standard.Models.Identifier;

public interface IHaveOptionalPhoto
{
    Id? PhotoId { get; set; }
}
