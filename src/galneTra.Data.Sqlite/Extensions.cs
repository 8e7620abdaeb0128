/*
 * Registers the SQLite Entity Framework services and configures each DbContext for either an
 * in-memory or a file database. AddSqlite picks the database creator and backup creator by the
 * store location. UseSqlite reads ConnectionStringsSetting from the provider and, for in-memory
 * storage, hands every context the same open connection, because an in-memory SQLite database
 * lasts only while a connection to it stays open. File databases get a connection string and an
 * interceptor instead.
 */
using System.Data.Common;
using System.Reflection;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Definitions;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Security.DataProtection.Backups;
using galneTra.Security.Standard.DataProtection;

namespace galneTra.Data.Sqlite;

public static class Extensions
{
	/// <summary>
	/// Shared by every context in the process; it is opened once and never closed here.
	/// </summary>
	private static SqliteConnection? _connection;

	private static readonly object _connectionLock = new();

	public static IServiceCollection AddSqlite(this IServiceCollection services, DbLocation? store = null)
	{
		services.AddEntityFrameworkSqlite();

		// A null store is not InMemory, so it takes the file-database branch.
		if (store is DbLocation.InMemory)
		{
			services.AddTransient<IDbBackupCreator, NoopDbBackupCreator>();
			services.AddTransient<IDbCreator, NoopDbCreator>();
		}
		else
		{
			services.AddTransient<IDbBackupCreator, SqliteBackupCreator>();
			services.AddTransient<IDbCreator, SqliteDbCreator>();
		}

		// The backup service over the creator above (BackupPolicyController, DbOpsService before migrating).
		services.AddTransient<DbBackupService>();

		return services;
	}

	public static DbContextOptionsBuilder UseSqlite(this DbContextOptionsBuilder options,
		IServiceProvider serviceProvider)
	{
		var connectionString = serviceProvider.GetRequiredService<ConnectionStringsSetting>();

		if (connectionString.Store is DbLocation.InMemory)
		{
			// A SqliteConnection registered in the container takes precedence over the static one.
			var by = serviceProvider.GetService<SqliteConnection>();

			// The lock stops two contexts configured at the same time from each opening their own
			// in-memory database.
			lock (_connectionLock)
			{
				if (by is null && _connection is null)
				{
					_connection = new SqliteConnection(connectionString.SqliteInMemory);
					_connection.Open();
				}
			}

			return options.UseSqlite(
				by ?? _connection!,
				e=>
				{
					// Without a configured name, migrations are looked up in this assembly.
					e.MigrationsAssembly(connectionString.MigrationAssemblyName ?? Assembly.GetExecutingAssembly().GetName().Name);
					e.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery);
				});
		}
		else
		{
			// Only the file branch adds the interceptor; the in-memory branch leaves its
			// connection unchanged.
			return options.UseSqlite(
				connectionString.Sqlite,
				e =>
				{
					e.MigrationsAssembly(connectionString.MigrationAssemblyName ?? Assembly.GetExecutingAssembly().GetName().Name);
					e.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery);
				}).AddInterceptors(new ReadUncommitted());
		}
	}

	/// <summary>
	/// The file database's shared cache locks by table: a read beside a writer failed it ("database table is
	/// locked"). Each connection reads without table read-locks once it opens.
	/// </summary>
	private sealed class ReadUncommitted : DbConnectionInterceptor
	{
		public override void ConnectionOpened(DbConnection connection, ConnectionEndEventData eventData)
		{
			using var command = connection.CreateCommand();
			command.CommandText = "PRAGMA read_uncommitted = true";
			command.ExecuteNonQuery();
		}

		public override Task ConnectionOpenedAsync(DbConnection connection, ConnectionEndEventData eventData,
			CancellationToken cancellationToken = default)
		{
			// The work is synchronous, so the async hook reuses it and returns a completed task.
			ConnectionOpened(connection, eventData);
			return Task.CompletedTask;
		}
	}
}
