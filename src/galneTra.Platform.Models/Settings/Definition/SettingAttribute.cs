/*
 * Derives a configuration section path for a settings class. It can nest that path under the
 * section of a parent class that carries the same attribute.
 */
#nullable enable
using System.Reflection;
using System.Runtime.CompilerServices;

namespace galneTra.Platform.Models.Settings.Definition;

[AttributeUsage(AttributeTargets.Class)]
public class SettingAttribute : Attribute
{
    public string? ConfigSection { get; }
    public SettingAttribute(string? configSection = null,
                                            Type? target = null,
                                            Type? parent = null,
                                            [CallerFilePath] string? callerFilePath = null)
    {
        // An explicit section wins. Otherwise the target type name or the caller's file name is
        // used with every "Setting" removed, so SalesSetting.cs gives "Sales".
        ConfigSection = configSection ?? (target?.Name ?? Path.GetFileNameWithoutExtension(callerFilePath))
                                      ?.Replace("Setting", string.Empty);

        if (parent != null)
        {
            var parentConfigSection = parent.GetCustomAttribute<SettingAttribute>()?.ConfigSection;
            // A parent section "Business" gives "Business:Sales". A parent without the attribute
            // contributes null, which leaves ":Sales".
            ConfigSection = parentConfigSection + ":" + ConfigSection;
        }
    }
}
