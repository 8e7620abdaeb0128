
namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that can be secured by defining a key and secret
/// </summary>
public interface IHaveKeySecret
{
    /// <summary>
    /// Key is an unencrypted string that is required to a deliver entity.
    /// </summary>
    string Key { get; }

    /// <summary>
    /// Secret is an encrypted string that is required to a deliver entity.
    /// </summary>
    string Secret { get; }
}
