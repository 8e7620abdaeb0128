namespace galneTra.Platform.Standard.Models.Settings.Definition;

/// <summary>
/// Marks a settings record bound from configuration.
/// </summary>
public interface ISetting
{
}
