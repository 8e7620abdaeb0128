/*
 * Exposes a read-only school key of the type the implementer chooses.
 */
namespace galneTra.Platform.Models.Security.Identity.Definition;
public interface IHaveSchool<TKey>
{
    TKey SchoolId { get; }
}

public interface IHaveSchool : IHaveSchool<long>;
