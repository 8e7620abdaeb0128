/*
 * Rebinds the Zones library's controller here, forwarding only the factory.
 */
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.App.Modules;

public class ZoneController(Factory factory)
    : galneTra.Platform.Zones.Controllers.ZoneController(factory);
