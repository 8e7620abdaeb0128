/*
 * Exposes a read-only, nullable timestamp for when an item was disabled.
 */
namespace galneTra.Platform.Standard.Models.Definition.Dates;

public interface IHaveDisabledOn
{
    DateTimeOffset? DisabledOn { get; }
}
