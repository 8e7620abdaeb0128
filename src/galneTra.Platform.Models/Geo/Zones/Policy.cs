namespace galneTra.Platform.Models.Geo.Zones;

/// <summary>
/// Visibility flags of a zone.
/// </summary>
[Flags]
public enum Policy
{
    VisibleToGroupMembers = 1,
}
