namespace galneTra.Platform.MissionControl;

// Placeholder.
public class MissionControl
{
}
