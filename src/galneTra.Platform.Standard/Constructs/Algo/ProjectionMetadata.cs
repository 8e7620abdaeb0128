namespace galneTra.Platform.Standard.Constructs.Algo;

/// <summary>
/// Endpoint metadata naming the resource type whose members a projected response may select.
/// </summary>
public sealed record ProjectionMetadata(Type ResourceType);
