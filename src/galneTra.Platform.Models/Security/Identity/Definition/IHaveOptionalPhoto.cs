/*
 * Holds a photo reference of type Id that may be null.
 */
using galneTra.Platform.Standard.Models.Indentifier;


namespace galneTra.Platform.Models.Security.Identity.Definition
{
    public interface IHaveOptionalPhoto
    {
        Id? PhotoId { get; set; }
    }
}
