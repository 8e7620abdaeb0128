/*
 * Exposes a read-only setting object; covariant, and limited to reference types.
 */
namespace galneTra.Platform.Standard.Models.Definition.Entities;

public interface ISetting<out TSetting> where TSetting : class
{
    public TSetting Value { get; }
}
