/*
 * Declares an empty mapper type for the sharing namespace that derives from ModelMap; it adds no
 * members of its own, so all its behavior comes from ModelMap.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Scheduling;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Shared;

namespace galneTra.Platform.ViewModels.Sharing;

public class ModelMapper : ModelMap
{

}
