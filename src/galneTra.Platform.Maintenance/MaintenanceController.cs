/*
 * Exposes HTTP POST actions that each first await a write-permission check on BackupPolicy, then
 * hand the request to the maintenance service to stop, restart, enter read-only mode or reset. The
 * class is abstract, so only a derived controller is ever instantiated.
 */
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Definitions;
using galneTra.Security.Standard;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Standard.Models;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Standard;
using System.Threading;

namespace galneTra.Platform.Maintenance;

public abstract class MaintenanceController(
    Factory factory, 
    IAuthzService authz, 
    IMaintenanceService maintenance) : GenericController(factory)
{
    [HttpPost]
    public async Task Stop(CancellationToken token)
    {
        // The request token is passed only to the permission check; the service calls that follow
        // take none.
        await authz.EnsureCanWrite<BackupPolicy>(null, null, token);
        await maintenance.Stop();
    }

    [HttpPost]
    public async Task Restart(CancellationToken token)
    {
        await authz.EnsureCanWrite<BackupPolicy>(null, null, token);
        await maintenance.Restart();
    }

    [HttpPost]
    public async Task ReadOnly(CancellationToken token)
    {
        await authz.EnsureCanWrite<BackupPolicy>(null, null, token);
        // Read-only mode is entered with a fixed localized error message.
        await maintenance.EnterReadOnly(new Error(Lang.MaintenanceThe_system_is_in_read_only_mode__please_retry_later_), CancellationToken.None);
    }

    [HttpPost]
    public async Task Reset(CancellationToken token)
    {
        await authz.EnsureCanWrite<BackupPolicy>(null, null, token);
        await maintenance.Reset();
    }

}
