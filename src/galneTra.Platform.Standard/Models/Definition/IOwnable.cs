/*
 * Extends IHaveId with a settable, nullable long owner key.
 */
namespace galneTra.Platform.Standard.Models.Definition;

using galneTra.Platform.Standard.Models.Entities;

public interface IOwnable : IHaveId
{
    public long? OwnerId { get; set; }
}
