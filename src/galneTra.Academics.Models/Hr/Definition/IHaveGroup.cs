namespace galneTra.Academics.Models.Hr.Definition;

/// <summary>
/// Read-only group key contract.
/// </summary>
public interface IHaveGroup<TKey>
{
	TKey GroupId { get; }
}

/// <summary>The group key as a long.</summary>
public interface IHaveGroup : IHaveGroup<long>;
