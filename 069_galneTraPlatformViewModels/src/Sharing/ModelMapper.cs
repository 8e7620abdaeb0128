/*
 * Declares an empty mapper type for the sharing namespace that derives from ModelMap; it adds no
 * members of its own, so all its behavior comes from ModelMap.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.LessonPlanning;
using galneTra.Platform.Models.Repository;
using galneTra.Platform.Models.Scheduling;
using galneTra.Platform.Models.Scheduling.Activities;
using galneTra.Platform.Models.Settings.Education;
using galneTra.Platform.Models.Whiteboard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Repository;
using galneTra.Platform.ViewModels.Shared;

namespace galneTra.Platform.ViewModels.Sharing;

public class ModelMapper : ModelMap
{

}
