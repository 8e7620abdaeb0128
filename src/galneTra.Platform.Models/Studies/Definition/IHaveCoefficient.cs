/*
 * Lets an entity carry an integer coefficient that callers can read and set.
 */
namespace galneTra.Platform.Models.Studies.Definition;

public interface IHaveCoefficient
{
    int Coefficient { get; set; }
}
