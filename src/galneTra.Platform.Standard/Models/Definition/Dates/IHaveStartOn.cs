/*
 * Exposes a read-only start value of a type the implementer chooses.
 */
namespace galneTra.Platform.Standard.Models.Definition.Dates;

public interface IHaveStartOn<T>
{
    T StartOn { get; }
}
