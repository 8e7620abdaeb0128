/*
 * Registers the data-layer services for the given context type and, at startup, creates or
 * migrates the database while a maintenance busy marker is held. ConfigureServices adds all
 * registrations to one collection, including the migrator list and the context-specific data
 * services built from the injected settings and connection strings. StartAsync runs after those
 * services exist, since it receives the DbOpsService and maintenance service resolved from them.
 * Any failure during creation or migration asks the host to stop and then terminates the process.
 */
using galneTra.Platform.Models.Settings;
using galneTra.Data.Generator;
using galneTra.Data.Migrators;
using galneTra.Data.PDF;
using galneTra.Data.Qrcode;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Data.Store;
using galneTra.Platform.Modulus;
using galneTra.Platform.Standard.Definition;
using Humanizer;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Diagnostics;

namespace galneTra.Data;

public abstract class DataModuleBase<TDb> : AppModule where TDb : DataContext
{
    private readonly IHostApplicationLifetime _applicationLifetime;
    private readonly ConnectionStringsSetting _connectionStringsSetting;
    private readonly ILogger<DbOpsService> _logger;
    private readonly Settings _settings;

    protected DataModuleBase(IHostApplicationLifetime applicationLifetime, ConnectionStringsSetting connectionStringsSetting, Settings settings, ILogger<DbOpsService> logger)
    {
        _applicationLifetime = applicationLifetime;
        _connectionStringsSetting = connectionStringsSetting;
        _settings = settings;
        _logger = logger;
    }

    public override void ConfigureServices(IServiceCollection services)
    {
        // RootEntityInterceptor is registered as transient under the SaveChangesInterceptor type,
        // so each resolution creates a new instance.
        services.AddIDataGenerator().AddScoped<PdfService>().AddScoped<QrCodeService>().AddScoped<OpsTransaction>()
                .AddTransient<SaveChangesInterceptor, RootEntityInterceptor>().AddMigrators().AddData<TDb>(_settings, _connectionStringsSetting);
    }

    public async Task StartAsync(DbOpsService dbOps, IMaintenanceService maintenance, CancellationToken token)
    {
        try
        {
            // The busy handle is disposed when the try block ends, whether by return or by throw,
            // which releases the maintenance state.
            await using var _ = await maintenance.EnterBusy("Database migration", token);
            await dbOps.EnsureCreatedAsync(token);

            // In development the tables are created directly, and the migration step and its
            // timing log are skipped.
            if (SettingBase.IsDev)
            {
                await dbOps.CreateTablesAsync(token);
                return;
            }

            var stopWatch = Stopwatch.StartNew();
            stopWatch.Start();

            await dbOps.MigrateAsync(token);

            stopWatch.Stop();
            // Humanize turns the elapsed TimeSpan into readable text for the log.
            _logger.LogInformation($"Migration completed in {stopWatch.Elapsed.Humanize()}");
        }
        catch (Exception e)
        {
            Debugger.Break();
            _logger.LogError(e,"Database migration failed: "+e.Message);
            // StopApplication only requests shutdown, so the delay gives the host up to five
            // seconds before FailFast ends the process; if the token is cancelled during the
            // delay, Task.Delay throws and FailFast is not reached.
            _applicationLifetime.StopApplication();
            await Task.Delay(5000, token);
            Environment.FailFast(e.Message);
            throw;
        }
    }
}
