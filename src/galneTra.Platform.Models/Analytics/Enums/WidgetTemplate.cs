/*
 * Lists the templates for Widget.Type; Default, at zero, is the only one.
 */
namespace galneTra.Platform.Models.Analytics.Enums;

public enum WidgetTemplate : int
{
    Default = 0
}
