using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Models.Shared;

/// <summary>
/// A name and description with a total value.
/// </summary>
/// <typeparam name="TKey">The type of the name.</typeparam>
/// <typeparam name="TDescription">The type of the description.</typeparam>
/// <typeparam name="TTotal">The type of the total.</typeparam>
public record NameDescriptionTotal<TKey, TDescription, TTotal>(Id Id, TKey Name, TDescription Description, TTotal Total);
