using System.Reflection;
using System.Runtime.CompilerServices;

namespace galneTra.Platform.Standard.Models.Settings.Definition
{
    /// <summary>
    /// Represents a setting attribute that can be applied to classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SettingAttribute : Attribute
    {
        public SettingAttribute(
            string? configSection = null,
            Type? target = null,
            Type? parent = null,
            [CallerFilePath] string? callerFilePath = null)
        {
            // The section name comes from the explicit name, otherwise from the target type's name
            // or the declaring file's name, with every "Setting" removed. For example,
            // TasksSetting.cs gives "Tasks".
            ConfigSection = configSection ??
                            (target?.Name ?? Path.GetFileNameWithoutExtension(callerFilePath))
                                ?.Replace("Setting", string.Empty);

            // Nesting joins names with ':' as in "Parent:Child". If the parent lacks the
            // attribute, the result starts with a bare ':'.
            if (parent is not null)
            {
                ConfigSection = parent.GetCustomAttribute<SettingAttribute>()?.ConfigSection + ":" + ConfigSection;
            }
        }

        /// <summary>
        /// Nests the setting under the section of parentType.
        /// </summary>
        public SettingAttribute(Type parentType, [CallerFilePath] string? callerFilePath = null)
            : this(null, null, parentType, callerFilePath)
        {
        }

        /// <summary>
        /// Nests the setting under the section of the given type, as the parent argument does.
        /// </summary>
        public Type? ClassType
        {
            get => field;
            init
            {
                field = value;
                ConfigSection = value?.GetCustomAttribute<SettingAttribute>()?.ConfigSection + ":" + ConfigSection;
            }
        }

        /// <summary>
        /// Gets the configuration section name for the setting.
        /// </summary>
        /// <remarks>
        /// The configuration section name is used to specify a configuration key for retrieving the setting value.
        /// </remarks>
        /// <value>
        /// The configuration section name.
        /// </value>
        public string? ConfigSection { get; private set; }
    }
}
