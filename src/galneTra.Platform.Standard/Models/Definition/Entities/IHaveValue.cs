/*
 * Exposes a settable decimal value on an implementing entity.
 */
namespace galneTra.Platform.Standard.Models.Definition.Entities;

public interface IHaveValue
{
    decimal Value { get; set; }
}
