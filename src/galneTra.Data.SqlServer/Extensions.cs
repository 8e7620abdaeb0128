/*
 * Registers the SQL Server data services for dependency injection and points Entity Framework
 * options at SQL Server. AddSqlServer adds the provider plus transient backup, database-creation
 * and backup-service registrations, while UseSqlServer applies the configured connection string
 * with split queries and retries.
 */
using System;
using System.Reflection;
using galneTra.Data.SqlServer;
using galneTra.Data.Standard.Definitions;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Security.DataProtection.Backups;
using galneTra.Security.Standard.DataProtection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Data.SqlServer;

public static class Extensions
{
    public static IServiceCollection AddSqlServer ( this IServiceCollection services )
    {
        return services.AddEntityFrameworkSqlServer()
                       .AddTransient<IDbBackupCreator, SqlServerBackupCreator>()
                       .AddTransient<IDbCreator, SqlServerDbCreator>()
                       // The backup service over the creator above (BackupPolicyController, DbOpsService before migrating).
                       .AddTransient<DbBackupService>();
    }
    /// <exception cref="ArgumentNullException"></exception>
    public static DbContextOptionsBuilder UseSqlServer ( this DbContextOptionsBuilder options , ConnectionStringsSetting connectionStrings )
    {
        return options.UseSqlServer(connectionStrings.SqlServer , e =>
        {
            // The migrations assembly falls back to the entry assembly's name; if both are null,
            // an ArgumentNullException is thrown when this options action runs.
            e.MigrationsAssembly(connectionStrings.MigrationAssemblyName ?? Assembly.GetEntryAssembly()?.GetName ( ).Name ?? throw new ArgumentNullException(nameof(connectionStrings.MigrationAssemblyName))).UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery);
            // Allows up to 3 retries with at most one second between them; null adds no error
            // numbers to the provider's transient list.
            e.EnableRetryOnFailure(3 , TimeSpan.FromSeconds(1) , null);
        });
    }
}
