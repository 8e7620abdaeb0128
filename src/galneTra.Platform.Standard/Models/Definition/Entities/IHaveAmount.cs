/*
 * Exposes a settable amount typed as Money, the non-generic counterpart.
 */
namespace galneTra.Platform.Standard.Models.Definition.Entities;

using galneTra.Platform.Standard.Models.Currencies;

public interface IHaveAmount
{
    Money Amount { get; set; }
}
