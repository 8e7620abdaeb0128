/*
 * Holds a photo reference of type Id that, unlike in IHaveOptionalPhoto, is declared non-nullable.
 */
using galneTra.Platform.Standard.Models.Indentifier;


namespace galneTra.Platform.Models.Security.Identity.Definition
{
    public interface IHavePhoto
    {
        Id PhotoId { get; set; }
    }
}
