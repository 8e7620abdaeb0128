/*
 * Marks a class or assembly whose controllers ExcludeSdkControllersProvider leaves out of
 * discovery.
 */
using System;

namespace galneTra.Portal.ViewModels.Definitions;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
public class PortalSdkAttribute : Attribute
{
    public PortalSdkAttribute() { }
}
