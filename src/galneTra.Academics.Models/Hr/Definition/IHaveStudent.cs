using galneTra.Academics.Models.Schools;

namespace galneTra.Academics.Models.Hr.Definition;
/// <summary>
/// Unlike its sibling contracts, this key is settable and comes with its navigation.
/// </summary>
public interface IHaveStudent<TKey>
{
	TKey StudentId { get; set; }
	Student Student { get; set; }
}

/// <summary>The student key as a long.</summary>
public interface IHaveStudent : IHaveStudent<long>;
