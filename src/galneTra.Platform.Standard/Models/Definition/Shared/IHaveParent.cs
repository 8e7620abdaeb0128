/*
 * Read-only link to a parent, with a nullable id and a covariant parent.
 */
namespace galneTra.Platform.Standard.Models.Definition.Shared;

public interface IHaveParent<out TParent>
{
    long? ParentId { get; }
    
    TParent? Parent { get; }
}

public interface IHaveParent : IHaveParent<object>
{
}
