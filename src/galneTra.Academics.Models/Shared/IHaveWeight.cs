namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>An entity weighted by a whole number.</summary>
public interface IHaveWeight : IHaveWeight<int>;
