/*
 * Analytics mapping profile whose constructor registers no maps beyond what ModelMap does.
 */
using AutoMapper;

using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Analytics.Dashboards;

namespace galneTra.Platform.ViewModels.Analytics;

public class ModelMapper : ModelMap
{
    public ModelMapper()
    {
    }
}
