namespace galneTra.Platform.Standard.Models.Settings;

/// <summary>
/// Defines Application Configuration Parameter stored in the Database
/// </summary>
public class ConfigItem : RootEntity<ConfigItem>
{
	/// <summary>
	/// A configuration parameter is stored as a key and value pair; both may be null.
	/// </summary>
	public string? Key { get; set; }
	public string? Value { get; set; }
} // ConfigItem
