using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Settings
{
    /// <summary>
    /// Provides <see cref="ConfigItem"/>
    /// </summary>
    public class ConfigItem : RootEntity<ConfigItem>
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }
    }
}
