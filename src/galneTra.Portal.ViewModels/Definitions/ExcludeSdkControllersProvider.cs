using System.Reflection;
using Microsoft.AspNetCore.Mvc.Controllers;

namespace galneTra.Portal.ViewModels.Definitions;

/// <summary>
/// Registered in place of the default provider, so marked types are never discovered as MVC
/// controllers.
/// </summary>
public class ExcludeSdkControllersProvider : ControllerFeatureProvider
{
    protected override bool IsController(TypeInfo typeInfo)
    {
        // Default Behavior: is it a class that doesn't have an ignore attribute?
        if (!base.IsController(typeInfo))
            return false;

        // Custom Behavior: Is the controller defined in an SDK library?
        if (typeInfo.Assembly.GetCustomAttribute<PortalSdkAttribute>() is not null)
            return false;

        // Custom Behavior: Is the controller itself marked as excludable?
        if (typeInfo.GetCustomAttribute<PortalSdkAttribute>() is not null)
            return false;

        // Only unmarked types in unmarked assemblies count as controllers.
        return true;
    }
}
