namespace galneTra.Academics.Models.Hr.Definition;

/// <summary>
/// Read-only group key contract.
/// </summary>
public interface IHaveGroup<TKey>
{
	TKey GroupId { get; }
}
