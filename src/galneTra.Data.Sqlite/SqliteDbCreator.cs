using System;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Data.Standard.Definitions;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace galneTra.Data.Sqlite;

public class SqliteDbCreator : BaseAPI, IDbCreator
{
    private ConnectionStringsSetting _connectionStrings;

    public SqliteDbCreator(ConnectionStringsSetting connectionStrings, Factory factory) : base(factory)
    {
        _connectionStrings = connectionStrings;
    }
    
    public async Task EnsureCreatedAsync(CancellationToken token)
    {
        try
        {
            if (_connectionStrings.Store == DbLocation.Cloud) return;
        
            // A zero-length file counts as not created, so it still gets initialised.
            if (_connectionStrings.DbFile.Exists && _connectionStrings.DbFile.Length > 0) return;

            // SQLite creates the file itself but not missing parent folders.
            FilesHelper.EnsureDirectoryExist(_connectionStrings.DbFile);
        
            // With pooling off, closing releases the file handle instead of parking it in a pool.
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder(_connectionStrings.Sqlite)
            {
                Pooling = false,
                Mode    = SqliteOpenMode.ReadWriteCreate
            }.ConnectionString);

            try
            {
                await connection.OpenAsync(token);
                
                // The thread count scales with cores; on 8 processors this gives threads=24.
                string[] pragmas =
                [
                    "PRAGMA journal_mode=WAL",
                    "PRAGMA synchronous=normal",
                    "PRAGMA temp_store=MEMORY",
                    "PRAGMA encoding='UTF-8'",
                    "PRAGMA locking_mode=NORMAL",
                    "PRAGMA mmap_size=30000000000",
                    "PRAGMA defer_foreign_keys=ON",
                    "PRAGMA page_size=32768",
                    $"PRAGMA threads={3 * Environment.ProcessorCount}",
                    "PRAGMA journal_size_limit=1073741824",
                    "PRAGMA auto_vacuum=incremental",
                    "PRAGMA cache_size=1000000",
                    "PRAGMA busy_timeout=5000"
                ];

                foreach (var pragma in pragmas)
                {
                    await using SqliteCommand command = connection.CreateCommand();
                    command.CommandText = pragma;
                
                    await command.ExecuteNonQueryAsync(token);
                }

                await connection.CloseAsync();
            }
            finally
            {
                if (connection is not null) await connection.DisposeAsync();
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
            // Rethrows after logging so callers still see the failure.
            throw;
        }
    }
}
