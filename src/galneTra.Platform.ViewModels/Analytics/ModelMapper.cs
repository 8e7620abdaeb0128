/*
 * Analytics mapping profile: a dashboard widget to the model the dashboard routes return.
 */
using AutoMapper;

using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Analytics.Dashboards;

namespace galneTra.Platform.ViewModels.Analytics;

public class ModelMapper : ModelMap
{
    public ModelMapper()
    {
        CreateMap<galneTra.Platform.Models.Analytics.Widget, WidgetModel>();
    }
}
