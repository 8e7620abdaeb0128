/*
 * Manages zip backups of the SQLite file database together with the files and sync directories,
 * using paths from ConnectionStringsSetting. The private Create copies the live database through
 * SQLite's online backup into a staging directory, copies the two directories beside it, zips the
 * lot into an archive named from a timestamp, and then removes the staging directory. Archive
 * names and timestamps convert through IDbBackupCreator.MakeName and MakeDate, which is how Get,
 * Delete, Download and Backups find archives. Restore first takes a fresh backup as a rollback
 * point, clears the current database and directories, and extracts the chosen archive. If that
 * fails, it restores the rollback point.
 */
using System.Runtime.CompilerServices;
using System.Security;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Security.Standard.DataProtection;

namespace galneTra.Data.Sqlite;

public class SqliteBackupCreator(ConnectionStringsSetting connectionStrings, Factory factory)
	: BaseAPI(factory), IDbBackupCreator
{
	public async Task<IActionResult> Create(BackupPolicy? policy, CancellationToken token)
	{
		try
		{
			// With no database file there is nothing to back up, so the result is NotFound.
			if (File.Exists(connectionStrings.DbFile.FullName))
			{
				return await Create(connectionStrings.DbFile, token);
			}

			return NotFound;
		}
		catch (Exception e)
		{
			_logger.LogError(e, e.Message);
			return new Error(e);
		}
	}

	public async Task<FileInfo?> Get(DateTimeOffset dateTime, CancellationToken token)
	{
		var file = new FileInfo(Path.Combine(connectionStrings.BackupDir().FullName, IDbBackupCreator.MakeName(dateTime)));
		if (!file.Exists)
		{
			return null;
		}

		return file;
	}

	public async Task<IActionResult> Restore(DateTimeOffset dateTime, CancellationToken token)
	{
		// The safety backup is taken before anything is deleted; if it fails, the restore stops
		// with the current data untouched.
		var backupPoint = await Create((BackupPolicy?)null, token);

		if (backupPoint is Error error)
		{
			return error;
		}

		try
		{
			if (await Get(dateTime, token) is not { } file)
			{
				return NotFound;
			}

			var (_, _, _, _, dbFile, files, syncDir, backupDir) = connectionStrings.NewBackup;

			// Pooled and unfinalized connections keep the database file open, and that would make
			// the deletes below fail.
			SqliteConnection.ClearAllPools();

			GC.Collect();
			GC.WaitForPendingFinalizers();

			// If the main file cannot be removed, the method returns before the directories or
			// sidecar files are touched.
			if (!new Uri(dbFile.FullName).Delete())
			{
				return Error(null, Lang.Unable_to_replace_current_database_file_with_backup_file_because_it_is_in_use_by_another_process_);
			}

			files.EnsureDelete();
			syncDir.EnsureDelete();

			// The WAL-mode sidecar files are removed so that a stale journal is not paired with
			// the restored database.
			new Uri(dbFile.FullName + "-shm").Delete();
			new Uri(dbFile.FullName + "-wal").Delete();

			dbFile.Delete();

			// The archive is extracted with overwrite enabled, replacing whatever is still in the
			// target directory.
			System.IO.Compression.ZipFile.ExtractToDirectory(file.FullName, backupDir.FullName, true);

			return Ok;
		}
		catch (Exception e)
		{
			_logger.LogError(e, e.Message);

			// Rolls back to the timestamp carried by the safety backup's result;
			// CancellationToken.None keeps the rollback from being cancelled by the token that may
			// have caused the failure.
			await Restore(backupPoint.As<DateTimeOffset>(), CancellationToken.None);
			return Error(e);
		}
	}

	public async Task<IActionResult> Restore(DateTimeOffset dateTime, Stream fileStream, CancellationToken token)
	{
		try
		{
			var backupDir = connectionStrings.BackupDir();
			var file = new FileInfo(Path.Combine(backupDir.FullName, IDbBackupCreator.MakeName(dateTime)));
			// When an archive with this timestamp already exists, the uploaded stream is ignored
			// and the stored archive is restored.
			if (file.Exists)
			{
				return await Restore(dateTime, token);
			}

			await using var stream = File.Create(file.FullName);
			await fileStream.CopyToAsync(stream, token);
			await fileStream.FlushAsync(token);

			// Both streams are closed so the new archive is not held open while Restore extracts
			// it.
			fileStream.Close();
			stream.Close();
			
			return await Restore(dateTime, token);
		}
		catch (Exception e)
		{
			_logger.LogError(e, e.Message);
			return Error(e);
		}
	}

	public async Task<IActionResult> Delete(DateTimeOffset dateTime, CancellationToken token)
	{
		try
		{
			if (await Get(dateTime, token) is not { } file)
			{
				return NotFound;
			}

			File.Delete(file.FullName);

			return Ok;
		}
		catch (Exception e)
		{
			_logger.LogError(e, e.Message);
			return Error(e);
		}
	}

	public async Task<IActionResult> Download(DateTimeOffset dateTime, CancellationToken token)
	{
		try
		{
			if (await Get(dateTime, token) is not { Exists: true } file)
			{
				return NotFound;
			}

			return new PhysicalFileResult(file.FullName, "application/zip")
						{
							FileDownloadName = file.Name
						};
		}
		catch (Exception e)
		{
			_logger.LogError(e, e.Message);
			return Error(e);
		}
	}

	public async IAsyncEnumerable<DateTimeOffset> Backups([EnumeratorCancellation] CancellationToken token)
	{
		var backupDir = connectionStrings.BackupDir();

		// Only files whose extension is the assembly product name are listed, and each name is
		// parsed back into its timestamp.
		var files = Directory.GetFiles(backupDir.FullName, "*." + AssemblyHelper.AssemblyProduct);
		foreach (var file in files)
		{
			yield return IDbBackupCreator.MakeDate(file);
		}

		await Task.CompletedTask;
	}

	#region Implementation

	private async Task<IActionResult> Create(FileInfo dbFile, CancellationToken token, SecureString? secureString = null)
	{
		try
		{
			var (dateTime, saveDbFile, backupDir, _, _, files, syncDir, _) = connectionStrings.NewBackup;

			var mssbCurrentDb = new SqliteConnectionStringBuilder
								{
									DataSource = dbFile.FullName,
									Mode = SqliteOpenMode.ReadWriteCreate,
									Cache = SqliteCacheMode.Shared
								};
			if (secureString is not null)
			{
				mssbCurrentDb.Password = secureString.ToString() ?? string.Empty;
			}

			var mssbSaveDb = new SqliteConnectionStringBuilder
								{
									DataSource = Path.Combine(backupDir.FullName, Path.GetFileName(dbFile.FullName)),
									Mode = SqliteOpenMode.ReadWriteCreate,
									Cache = SqliteCacheMode.Shared
								};
			if (secureString is not null)
			{
				mssbSaveDb.Password = secureString.ToString() ?? string.Empty;
			}

			await using var currentDb = new SqliteConnection(mssbCurrentDb.ConnectionString);
			await using var saveDb = new SqliteConnection(mssbSaveDb.ConnectionString);
			await currentDb.OpenAsync(token);
			await saveDb.OpenAsync(token);
			
			// The online backup gives a consistent copy even while other connections use the
			// database.
			currentDb.BackupDatabase(saveDb);
			// The connections are disposed early, before the end of their using scope, so their
			// file handles are released before zipping.
			await saveDb.DisposeAsync();
			await currentDb.DisposeAsync();

			SqliteConnection.ClearAllPools();

			GC.Collect();
			GC.WaitForPendingFinalizers();

			await FilesHelper.CopyToAsync(files, backupDir, "files", token);
			await FilesHelper.CopyToAsync(syncDir, backupDir, "keys", token);

			await System.IO.Compression.ZipFile.CreateFromDirectoryAsync(backupDir.FullName, saveDbFile.FullName, token);

			// Only the zip archive remains once the staging directory is deleted.
			backupDir.EnsureDelete();

			// The timestamp in the result identifies the archive; Restore uses it to roll back.
			return OkAt(dateTime);
		}
		catch (Exception e)
		{
			_logger.LogError(e, e.Message);
			return Error(e);
		}
	}

	#endregion
}
