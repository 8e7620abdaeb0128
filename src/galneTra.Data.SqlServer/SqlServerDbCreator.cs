/*
 * Creates the application database on SQL Server when it is missing. For LocalDB it creates a
 * database from explicit data and log file paths unless the data file exists. Otherwise it checks
 * sys.databases on the configured server, and when the catalog is absent a factory-made
 * DataContext builds it with its schema. Failures are logged and rethrown.
 */
using galneTra.Data.Standard.Contexts;
using galneTra.Data.Standard.Definitions;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Telemetry;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;
using System.Threading;
using System;

namespace galneTra.Data.SqlServer;


public class SqlServerDbCreator : BaseAPI, IDbCreator
{
    private readonly ConnectionStringsSetting _connectionStrings;
    private readonly IFactory<DataContext> _dbFactory;
    public SqlServerDbCreator ( ConnectionStringsSetting connectionStrings , IFactory<DataContext> dbFactory , Factory factory ) : base(factory)
    {
        _connectionStrings = connectionStrings;
        _dbFactory = dbFactory;
    }

    public async Task EnsureCreatedAsync ( CancellationToken token )
    {
        if ( _connectionStrings.IsLocalDb )
        {
            await CreateLocalDb(token);
            return;
        }
        try
        {
            SqlConnectionStringBuilder connectionStringBuilder = new(_connectionStrings.SqlServer);

            await using SqlConnection connection = new(connectionStringBuilder.ToString( ));
            await connection.OpenAsync(token);

            await using SqlCommand command = connection.CreateCommand( );
            command.CommandText = "SELECT COUNT(*) FROM sys.databases WHERE name = @name";
            // When there is no initial catalog, the lookup checks for a database named db.
            command.Parameters.AddWithValue("@name" , string.IsNullOrEmpty(connectionStringBuilder.InitialCatalog) ? "db" : connectionStringBuilder.InitialCatalog);

            // Zero means the database is missing, so EnsureCreatedAsync on a new context creates
            // it and its tables; an existing database is left as is.
            if ( await command.ExecuteScalarAsync(token) is int result && result == 0 )
            {
                await using DataContext db = _dbFactory.New( );
                await db.Database.EnsureCreatedAsync(token);
            }
        }
        catch ( Exception ex )
        {
            _logger.Error(ex , "SqlServerDbCreator Database creation failed: " + ex.Message);
            throw;
        }
    }
    private async Task CreateLocalDb ( CancellationToken token )
    {
        // An existing data file skips all LocalDB work.
        if ( _connectionStrings.DbFile.Exists )
        {
            return;
        }
        await using SqlConnection connection = new("Server=(localdb)\\mssqllocaldb");
        await connection.OpenAsync(token);
        try
        {
            // Single quotes are doubled so the values fit inside the quoted T-SQL literals below,
            // e.g. it's becomes it''s.
            string dbName = $"{_connectionStrings.DbName}".Replace("'" , "''");
            string dbFile = $"{_connectionStrings.DbFile}".Replace("'" , "''");
            await using SqlCommand createDbCommand = connection.CreateCommand( );
            // The database is always named db; the configured name only labels the logical files,
            // and the log file is the data path plus .logs.
            createDbCommand.CommandText =
                           $"""
                           CREATE DATABASE db
                               ON PRIMARY (NAME='{dbName}', FILENAME='{dbFile}') 
                               LOG ON (NAME='{dbName}.log', FILENAME='{dbFile}.logs');
                           """;
            await createDbCommand.ExecuteNonQueryAsync(token);
        }
        catch ( SqlException ex ) when ( ex.Number == 1801 )
        {
            // Error 1801 means a database named db already exists although the data file is
            // missing, so it is detached and creation is retried; a failing detach propagates
            // unlogged.
            await using SqlCommand detachDbCommand = connection.CreateCommand( );
            detachDbCommand.CommandText = "EXEC sp_detach_db db";

            await detachDbCommand.ExecuteNonQueryAsync(token);
            await CreateLocalDb(token);
        }
        catch ( Exception ex )
        {
            _logger.Error(ex , "CreateLocalDb Database creation failed: " + ex.Message);
            throw;
        }
    }
}
