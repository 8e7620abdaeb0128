/*
 * Exposes a read-only end value of a type the implementer chooses.
 */
namespace galneTra.Platform.Standard.Models.Definition.Dates;

public interface IHaveEndsOn<T>
{
    T EndsOn { get; }
}
