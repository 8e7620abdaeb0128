namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents a row with owner; a <see cref="Models.Entities.Principal"/> who owns the row.
/// </summary>
/// <example>Transcript is a owned by a principal; A student, a teacher, a company... </example>
public interface IHaveOwner<out TKey>
{
    /// <summary>
    /// TKey is covariant (out), so it may appear only in read positions such as this getter.
    /// </summary>
    TKey OwnerId { get; }
}

public interface IHaveOwner : IHaveOwner<long>
{
}
