/*
 * Narrows MVC controller discovery so that types from assemblies carrying PortalSdkAttribute are
 * not registered as controllers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Microsoft.AspNetCore.Mvc.Controllers;

namespace galneTra.Portal.Standard;

public class ExcludeSdkControllersProvider : ControllerFeatureProvider
{
    /// <summary>
    /// The base rules run first, so the assembly attribute lookup happens only for types they
    /// already accept as controllers.
    /// </summary>
    protected override bool IsController(TypeInfo typeInfo) => base.IsController(typeInfo) &&
                                                               typeInfo.Assembly.GetCustomAttribute<PortalSdkAttribute>() == null;
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false, Inherited = true)]
[SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
public class PortalSdkAttribute : Attribute
{

}
