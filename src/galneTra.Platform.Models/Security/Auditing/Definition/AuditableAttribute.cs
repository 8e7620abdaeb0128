/*
 * An attribute for classes or properties with an optional name and an Audit flag that is on by
 * default.
 */
namespace galneTra.Platform.Models.Security.Auditing.Definition;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
public class AuditableAttribute : Attribute
{
    public string? Name { get; set; }
    public bool Audit { get; set; } = true;
}
