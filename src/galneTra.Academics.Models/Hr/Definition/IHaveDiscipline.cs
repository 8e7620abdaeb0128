namespace galneTra.Academics.Models.Hr.Definition;

/// <summary>
/// Read-only discipline key contract.
/// </summary>
public interface IHaveDiscipline<TKey>
{
	TKey DisciplineId { get; }
}

/// <summary>The discipline key as a long.</summary>
public interface IHaveDiscipline : IHaveDiscipline<long>;
