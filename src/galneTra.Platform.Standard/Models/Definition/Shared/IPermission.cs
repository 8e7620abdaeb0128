/*
 * Gives a permission one settable EntityAction value.
 */
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

public interface IPermission
{
    public EntityAction Action { get; set; }
}
