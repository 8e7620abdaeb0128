namespace galneTra.Academics.Models.Hr.Definition;

/// <summary>
/// Read-only lesson key contract.
/// </summary>
public interface IHaveLesson<TKey>
{
	TKey LessonId { get; }
}
