/*
 * Sets up SchoolDb data storage by running the base data module's registrations, then replacing
 * the DataContext registration with a SQL Server or SQLite context according to the configured
 * store location. StartAsync hands the database operations handler, maintenance service and token
 * straight to the base start routine.
 */
using galneTra.Data;
using galneTra.Data.SqlServer;
using galneTra.Data.Sqlite;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Standard.Definition;
using galneTra.Platform.Standard.Models.Definition;

using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace galneTra.App.Modules;

/// <summary>Represents a module which registers all modules that require dependency injections.</summary>
public class DataModule(IHostApplicationLifetime applicationLifetime,
                        ILogger<DbOpsService>    logger,
                        ConnectionStringsSetting connectionStringsSetting,
                        Settings                 settings
                       ) : DataModuleBase<SchoolDb>(applicationLifetime, connectionStringsSetting, settings, logger)
{
    /// <summary>
    /// The injected setting is kept so ConfigureServices can read the store location after
    /// construction.
    /// </summary>
    private readonly ConnectionStringsSetting _connectionStringsSetting = connectionStringsSetting;

    /// <summary>Use this method to register all types requiring dependency injection.</summary>
    /// <param name="services">The type registry.</param>
    public override void ConfigureServices(IServiceCollection services)
    {
        // Running the base first lets the Replace below take the place of any DataContext
        // registration the base added.
        base.ConfigureServices(services);

        // Any store value other than Network falls through to SQLite. Both registrations are
        // transient, so each resolution yields a new context.
        if (_connectionStringsSetting.Store == DbLocation.Network)
            services.Replace(descriptor: ServiceDescriptor.Transient<DataContext, SqlServerDb>());
        else services.Replace(descriptor: ServiceDescriptor.Transient<DataContext, SqliteDb>());
    }

    /// <summary>Entry-point for this data module.</summary>
    /// <param name="dbOps">Speedy database handler.</param>
    /// <param name="maintenance">Service manager to launch certain in-house maintenance routines.</param>
    /// <returns>An awaitable task instance.</returns>
    public new Task StartAsync(DbOpsService dbOps, IMaintenanceService maintenance, CancellationToken token)
        => base.StartAsync(dbOps, maintenance, token);
}
