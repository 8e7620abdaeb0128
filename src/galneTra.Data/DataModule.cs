/*
 * Registers the data and security services against the Db context, then brings the database up to
 * date at startup. ConfigureServices chains registrations, including the migrators and fakers from
 * Extensions. Configure works inside a maintenance data-migration scope: it ensures the database
 * exists, then creates tables directly in development or testing, or applies migrations otherwise.
 * A failure is logged, telemetry is flushed and the process is terminated.
 */
using System.Diagnostics;
using galneTra.Platform.Configs;
using galneTra.Data;
using galneTra.Data.Standard;
using galneTra.Data.Store;
using galneTra.Data.Documents;
using galneTra.Data.Templates;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard.Definitions;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Modularity;
using galneTra.Platform.Standard.Models.Entities.Rules;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Telemetry;
using galneTra.Security;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace galneTra.Data;

/// <summary>
/// A compartmentalized class module for data and security services. It handles how the context is initialized
/// and all migration-related operations.
/// </summary>
[AppModule(DependsOn = [typeof(SettingsModule)])]
public class DataModule() : AppModule<DataModule>(builder => builder.Add<DocumentTemplate>())
{
    /// <summary>
    /// Configure the dependency injection service to include the modules dependencies
    /// in the local service collection.
    /// </summary>
    public void ConfigureServices(IServiceCollection services, DataProtectionSetting dataProtectionSetting,
        EmailingSetting emailingSetting, ConnectionStringsSetting connectionStringsSetting,
        AuthSetting authSetting)
    {
        // Each call returns the collection, so the registrations chain; RootEntityInterceptor is
        // registered as a transient SaveChangesInterceptor.
        services.AddSecurity<Db>(dataProtectionSetting, emailingSetting, connectionStringsSetting, authSetting)
            .AddData<Db>(connectionStringsSetting)
            .AddScoped<OpsTransaction>()
            .AddScoped<DocumentsService>()
            .AddTransient<SaveChangesInterceptor, RootEntityInterceptor>()
            .AddScoped<DataService>()
            .AddFakes()
            .AddRules()
            .AddMigrators();
    }

    /// <summary>
    /// Onboot database operation to ensure the database exists and migrate it to the latest version.
    /// </summary>
    public async void Configure(DbOpsService dbOps, IMaintenanceService maintenance, IHostApplicationLifetime applicationLifetime,
        IHostEnvironment hostEnvironment, ITelemetry telemetry, ILogger<DataModule> logger)
    {
        try
        {
            // The scope is disposed asynchronously whether the steps finish or throw, so the
            // migration window closes on both paths; ApplicationStopping lets shutdown cancel
            // every step.
            await using (var scope = await maintenance.EnterDataMigration(applicationLifetime.ApplicationStopping))
            {
                // The database must exist before tables can be created or migrations applied.
                await dbOps.EnsureCreatedAsync(applicationLifetime.ApplicationStopping);

                // Development and testing build the schema directly rather than running
                // migrations.
                if (SettingBase.IsDev || hostEnvironment.IsTesting())
                    await dbOps.CreateTablesAsync(applicationLifetime.ApplicationStopping);
                else
                    await dbOps.MigrateAsync(applicationLifetime.ApplicationStopping);
            }
        }
        catch (Exception ex)
        {
            Debugger.Break();
            logger.LogError(ex, $"Database migration failed: {ex.Message}");
            // CancellationToken.None lets the flush run even though shutdown may already be under
            // way.
            await telemetry.Flush(CancellationToken.None);
            applicationLifetime.StopApplication();
            // FailFast ends the process at once, so logging and flushing have to happen first.
            Environment.FailFast($"Database migration failed: {ex}");
        }
    }
}
