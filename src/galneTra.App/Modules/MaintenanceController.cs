/*
 * Exposes the platform maintenance controller in the app, passing its factory, authorization and
 * maintenance services unchanged to the base.
 */
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Definitions;
using galneTra.Security.Standard;

namespace galneTra.App.Modules;

public class MaintenanceController(Factory factory,
        IAuthzService authz,
        IMaintenanceService maintenance)
    : galneTra.Platform.Maintenance.MaintenanceController(factory, authz, maintenance);
