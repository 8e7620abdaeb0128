namespace galneTra.Academics.Models.Hr.Definition;

/// <summary>
/// Read-only lesson key contract.
/// </summary>
public interface IHaveLesson<TKey>
{
	TKey LessonId { get; }
}

/// <summary>The lesson key as a long.</summary>
public interface IHaveLesson : IHaveLesson<long>;
