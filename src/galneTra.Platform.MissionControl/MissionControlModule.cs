/*
 * Declares an empty AppModule subclass, marked with AppModule's SkipOnDev flag.
 */
using galneTra.Platform.Standard.Modularity;

namespace galneTra.Platform.MissionControl;

[AppModule(SkipOnDev = true)]
public class MissionControlModule : AppModule
{
}
