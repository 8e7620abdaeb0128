/*
 * Marker attribute with no data that can be placed on properties, classes and interfaces.
 */
namespace galneTra.Platform.Standard.Models.Definition.Security
{

    [AttributeUsage(AttributeTargets.Property |
        AttributeTargets.Class |
        AttributeTargets.Interface)]
    public class AuditIgnoreAttribute : Attribute
    {
        public AuditIgnoreAttribute()
        {
        }
    }
}
