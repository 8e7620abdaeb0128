namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that has a principal.
/// </summary>
/// <typeparam name="TKey">the type of ID</typeparam>
public interface IHavePrincipal<out TKey>
{
    /// <summary>
    /// Represents an entity owner ID
    /// </summary>
    TKey PrincipalId { get; }
}
