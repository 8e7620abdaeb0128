/*
 * Exposes a settable amount whose type the implementer chooses.
 */
namespace galneTra.Platform.Standard.Models.Definition.Entities;

public interface IHaveAmount<TAmount>
{
    TAmount Amount { get; set; }
}
