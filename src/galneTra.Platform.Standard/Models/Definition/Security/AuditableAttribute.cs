/*
 * Attribute for properties and classes, holding an optional Name and an Audit flag that defaults
 * to true.
 */
namespace galneTra.Platform.Standard.Models.Definition.Security;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
public class AuditableAttribute : Attribute
{
    public string? Name { get; set; }
    public bool Audit { get; set; } = true;
}
