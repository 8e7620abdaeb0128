/*
 * Loads configuration key/value pairs from a ConfigItem table in SQL Server or SQLite into the
 * provider's Data dictionary. DbConfigurationSource builds a private service container that holds
 * the provider, the connection-strings setting read from the configuration built so far, and
 * console logging. It then returns the provider resolved from that container to the configuration
 * builder. Load picks a loader by the configured store and waits on it with a 30-second
 * cancellation token. It logs any failure instead of throwing, so a failed load leaves Data
 * unchanged. The source owns the container and disposes of it.
 */
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;
using System.Threading.Tasks;
using galneTra.Platform.Standard;
using Microsoft.Data.Sqlite;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;


namespace galneTra.Platform.Configs
{
    /// <summary>
    /// association between outer configuration store and providers
    /// which read the config items from the config database
    /// </summary>
    public class DbConfigurationProvider : ConfigurationProvider
    {
        private ConnectionStringsSetting connectionStringsSetting;
        private ILogger<DbConfigurationProvider> logger;


        public DbConfigurationProvider(ConnectionStringsSetting connectionStringsSetting, ILogger<DbConfigurationProvider> logger)
        {
            this.connectionStringsSetting = connectionStringsSetting;
            this.logger = logger;
        }


        public override void Load()
        {
            try
            {
                // In development mode no database is read, and Data keeps what it already held,
                // which is empty on a first load.
                if (SettingBase.IsDev)
                {
                    return;
                }

                // One 30-second budget covers opening the connection, every query and every row
                // read; cancellation surfaces as an exception that the catch below logs.
                using var cancellationTokenSource = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(30));

                // The Sqlite, InMemory and FileSystem stores all share the Sqlite connection
                // string, and any other store value keeps the current Data. The loaders are waited
                // on synchronously because Load itself is synchronous.
                Data = connectionStringsSetting.Store switch
                {
                    DbLocation.SqlServer => LoadSqlServer(cancellationTokenSource.Token).GetAwaiter().GetResult(),
                    DbLocation.Sqlite or DbLocation.InMemory or DbLocation.FileSystem => LoadSqlite(cancellationTokenSource.Token).GetAwaiter().GetResult(),
                    _ => Data,
                };
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so building the configuration carries on
                // without database values.
                logger.LogError(ex, ex.Message);
            }
        }


        private async Task<Dictionary<string, string?>> LoadSqlServer(System.Threading.CancellationToken token)
        {
#pragma warning disable CA1860 // Avoid using 'Length'/'Count' property to check if 'IEnumerable' is empty
#pragma warning disable S2259 // Null pointers should not be dereferenced
            try
            {
                // The table name comes from the Table attribute on ConfigItem, or "ConfigItem"
                // when that attribute is absent, and is used only for the existence check.
                string tableName = typeof(ConfigItem).GetCustomAttribute<TableAttribute>()?.Name ?? "ConfigItem";

                await using var connection = new Microsoft.Data.SqlClient.SqlConnection(connectionStringsSetting.SqlServer);
                await connection.OpenAsync(token);

                await using var configItemTableExistCommand = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @tableName", connection);
                configItemTableExistCommand.Parameters.AddWithValue("@tableName", tableName);

                // The result is matched as a boxed int, so a null or non-int result is handled the
                // same as a missing table.
                var count = await configItemTableExistCommand.ExecuteScalarAsync(token);

                if (count is int cnt && cnt > 0)
                {
                    await using var command = new SqlCommand($"SELECT [Key], [Value] FROM ConfigItem", connection);
                    await using var reader = await command.ExecuteReaderAsync(token);

                    // Keys are compared case-insensitively, so rows that differ only by case
                    // collapse into one entry and the last row read wins; for example, "Db:Port"=1
                    // followed by "db:port"=2 gives a single entry holding 2.
                    Dictionary<string, string?> data = new(StringComparer.OrdinalIgnoreCase);

                    while (await reader.ReadAsync(token))
                    {
                        var key = reader.GetString(0);
                        var value = reader.GetString(1);

                        data[key] = value;
                    }

                    return data;
                }
                else
                {
                    // A missing table yields an empty dictionary, which Load assigns to Data and
                    // so clears any earlier values.
                    return [];
                }
            }
            catch (SqlException ex) when (ex.ErrorCode == -2146232060)
            {
                // SqlExceptions with the error code filtered above are logged here and give an
                // empty result. Other SqlExceptions reach Load and are logged.
                logger.LogError(ex, ex.Message);
                return [];
            }
#pragma warning restore S2259 // Null pointers should not be dereferenced
#pragma warning restore CA1860 // Avoid using 'Length'/'Count' property to check if 'IEnumerable' is empty
        }


        /// <summary>
        /// The table is queried without checking that it exists. A SqliteException with error code
        /// 26 gives an empty result, and any other exception goes up to Load.
        /// </summary>
        private async Task<Dictionary<string, string?>> LoadSqlite(System.Threading.CancellationToken token)
        {
            try
            {
                await using var connection = new SqliteConnection(connectionStringsSetting.Sqlite);
                await connection.OpenAsync(token);

                await using var command = new SqliteCommand("SELECT [Key], [Value] FROM ConfigItem", connection);
                await using var reader = await command.ExecuteReaderAsync(token);

                Dictionary<string, string?> data = new(StringComparer.OrdinalIgnoreCase);

                while (await reader.ReadAsync(token))
                {
                    var key = reader.GetString(0);
                    var value = reader.GetString(1);

                    data[key] = value;
                }

                return data;
            }
            catch (SqliteException ex) when (ex.SqliteErrorCode == 26)
            {
                return [];
            }
        }
    }


    /// <summary>
    /// Supplies DbConfigurationProvider to a configuration builder through a private service
    /// container that this source creates and disposes.
    /// </summary>
    internal class DbConfigurationSource : IConfigurationSource, IDisposable, IAsyncDisposable
    {
        ServiceProvider? _serviceProvider;
        readonly ServiceCollection _services = [];

        public DbConfigurationSource(IConfiguration configuration)
        {
            // The provider singleton gets its ConnectionStringsSetting and its logger from this
            // container.
            _services.AddSingleton<DbConfigurationProvider>()
                .AddSingleton(configuration.ConnectionStrings())
                .AddLogging(builder =>
                {
                    builder.AddConsole();
                });
        }


        public async ValueTask DisposeAsync()
        {
            if (_serviceProvider != null)
            {
                await _serviceProvider.DisposeAsync();
            }
        }


        public IConfigurationProvider Build(IConfigurationBuilder builder)
        {
            // The container is built on the first Build call, so later calls return the same
            // provider instance.
            _serviceProvider ??= _services.BuildServiceProvider();
            return _serviceProvider.GetRequiredService<DbConfigurationProvider>();
        }



        public void Dispose()
        {
            // This blocks until DisposeAsync finishes; if Build was never called there is no
            // container to dispose.
            DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
