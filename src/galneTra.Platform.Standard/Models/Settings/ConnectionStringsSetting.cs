/*
 * Works out where the application's database and its related folders live, and builds connection
 * strings from that. Store picks the provider: any value other than Server means a SQLite file,
 * while Server uses a SQL Server string taken from the setter, from environment variables, or else
 * a LocalDB string that attaches that same file. DbFile and SqlServer cache their first result in
 * backing fields. The folder helpers create directories as they are read, and NewBackup gathers
 * the paths that one backup run needs.
 */
using System.ComponentModel;
using System.Reflection;
using System.Text;
using galneTra.Platform.Standard.Constructs.Algo;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Settings.Definition;
using static galneTra.Platform.Standard.Helpers.FilesHelper;

namespace galneTra.Platform.Standard.Models.Settings;

/// <summary>
/// Application Setting for All Application Database Connection
/// </summary>
[Localizable(false), Setting]
public sealed record ConnectionStringsSetting : SettingBase
{
	public DbLocation? Store { get; set; }

	public string? MigrationAssemblyName
	{
		/// <summary>
		/// Default DLL Name containing Migration classes
		/// </summary>
		get => field ?? Assembly.GetEntryAssembly()?.GetName().Name;
		set;
	}

	public string? DbName
	{
		// If IsEmpty reports the stored name empty, the fixed file name is returned, so later code
		// can rely on a non-null DbName.
		get => field.IsEmpty() ? @"db.data" : field;
		set;
	}

	private FileInfo? _dbFile;
	public FileInfo? DbFile
	{
		get
		{
			// The first file built is cached, so changing Store or DbName after the first read has
			// no effect on DbFile.
			if (_dbFile is not null) return _dbFile;

			// Only SQLite and LocalDB use a local file; a Server store with a non-LocalDB
			// connection string gets null.
			if (IsSqLite || IsLocalDb)
				try
				{
					// Get Database file
					var fileName = Path.Combine(Store.Directory(MachineIdentifier.SessionId).FullName, DbName);
					_dbFile    = new FileInfo(fileName);

					return _dbFile;
				}
				catch (Exception e)
				{
					throw new InvalidOperationException($"Failed to create {nameof(DbFile)} with {nameof(Store)}:{Store}, {nameof(SqlServer)}:{_sqlServer}", e);
				}

			return null;
		}
	} // DbFile

	/// <summary>
	/// This reads the _sqlServer field, not the SqlServer property, because the SqlServer getter
	/// reads DbFile, which calls IsLocalDb, and using the property here would recurse. For example,
	/// with Store set to Server, no setter value and no environment variable, the result is true.
	/// </summary>
	public bool IsLocalDb => Store == DbLocation.Server && ((_sqlServer ?? EnvDbConnectionString).IsEmpty() || (_sqlServer ?? EnvDbConnectionString)!.Contains(@"localdb", StringComparison.OrdinalIgnoreCase));

	/// <summary>
	/// The three variables are tried in order, and the first one that is non-null wins.
	/// </summary>
	private static string? EnvDbConnectionString => Environment.GetEnvironmentVariable(@"SQLCONNSTR_SqlServer") ?? 
	                                                Environment.GetEnvironmentVariable(@"SQLAZURECONNSTR_SqlServer") ?? 
	                                                Environment.GetEnvironmentVariable(@"ConnectionStrings__SqlServer");

	private string? _sqlServer;
	public string? SqlServer
	{
		get
		{
			// Resolution order is the cached value, then the environment, then a generated LocalDB
			// string. The generated string is stored too, so IsLocalDb sees it from then on.
			if (_sqlServer.NotEmpty()) return _sqlServer;

			_sqlServer = EnvDbConnectionString;
			if (_sqlServer.NotEmpty()) return _sqlServer;

			// From other sources
			_sqlServer = $"Server=(localdb)\\mssqllocaldb;AttachDBFilename={DbFile.EnsureDirectoryExist()};Trusted_Connection=True;MultipleActiveResultSets=true";

			return _sqlServer;
		}
		set => _sqlServer = value;
	} // SqlServer

	public bool IsSqLite => Store != DbLocation.Server;
	public string Sqlite => $"Data Source={DbFile.EnsureDirectoryExist()};Cache=Shared";
	/// <summary>
	/// Every read makes a new GUID, so every read names a separate in-memory database.
	/// </summary>
	public string SqliteInMemory => $"Data Source=file:{Guid.NewGuid():N}?mode=memory&cache=shared;foreign keys=false";

	public DirectoryInfo FilesDir(string? partition = null) => Store.Directory(MachineIdentifier.SessionId, @"files", partition).EnsureExist();

	private DirectoryInfo KeysDir() => Store.Directory(MachineIdentifier.SessionId, @"keys").EnsureExist();
	public DirectoryInfo BackupDir() => Store.Directory(MachineIdentifier.SessionId, @"backup").EnsureExist();

	/// <summary>
	/// The license path is the keys folder plus the machine name with ".lic", for example
	/// keys/host1.lic.
	/// </summary>
	public Uri LicenseFile(string machineName) => new(Path.Combine(KeysDir().EnsureExist().FullName, machineName + ".lic"));

	public (DateTimeOffset Timestamp, FileInfo BackupFile, DirectoryInfo? TempDir, string ConnectionDbName, FileInfo? ConnectionDbFile, DirectoryInfo ConnectionFilesDir, DirectoryInfo ConnectionKeysDir, DirectoryInfo HostDir
		) NewBackup
	{
		get
		{
			// Each read takes a fresh UTC time. The name is formatted to the second, so two reads
			// within the same second share the same zip and temp names.
			var timestamp = DateTimeOffset.UtcNow;
			var timestampString = $@"{timestamp:yyMMddHHmmss}";
			var host = Store.Directory(MachineIdentifier.SessionId);

			return (timestamp, 
				new FileInfo(Path.Combine(BackupDir().FullName, timestampString + "." + AssemblyHelper.AssemblyProduct)), // Zip file to be created
				System.IO.Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), AssemblyHelper.AssemblyProduct, "Backups", timestampString)), // Temp Directory
				DbName!, // Connection Db Name
				DbFile, // Connection Db File
				FilesDir(), // Connection Files Dir
				KeysDir(), // Connection Keys Dir
				host.EnsureExist()); // Host Dir
		}
	} // NewBackup

	/// <summary>
	/// Produces "ConnectionStringsSetting { members }" with the member text supplied by
	/// PrintMembers below.
	/// </summary>
	public override string ToString()
	{
		var builder = new StringBuilder();

		builder.Append(nameof(ConnectionStringsSetting));
		builder.Append(@" { ");

		if (PrintMembers(builder))
			builder.Append(@" ");

		builder.Append(@"}");

		return builder.ToString();
	} // ToString

	/// <summary>
	/// Reading DbFile, SqlServer, Sqlite and BackupDir here can create directories and cache
	/// values, so ToString has side effects.
	/// </summary>
	protected override bool PrintMembers(StringBuilder builder)
	{
		// Base members come first, and a comma is added only when the base wrote something.
		if (base.PrintMembers(builder))
			builder.Append(@", ");

		builder.Append(@"Store = ");
		builder.Append(Store.ToString());
		builder.Append(@", MigrationAssemblyName = ");
		builder.Append((object?)MigrationAssemblyName);
		builder.Append(@", DbName = ");
		builder.Append((object?)DbName);
		builder.Append(@", DbFile = ");
		// DbFile can throw InvalidOperationException here, so ToString can throw when the store
		// directory cannot be resolved.
		builder.Append((object?)DbFile);
		builder.Append(@", IsLocalDb = ");
		builder.Append(IsLocalDb.ToString());
		builder.Append(@", SqlServer = ");
		builder.Append((object?)SqlServer);
		builder.Append(@", IsSqLite = ");
		builder.Append(IsSqLite.ToString());
		builder.Append(@", Sqlite = ");
		builder.Append((object?)Sqlite);
		builder.Append(@", SqliteInMemory = ");
		builder.Append((object?)SqliteInMemory);
		builder.Append(@", BackupDir = ");
		builder.Append(BackupDir().FullName);

		return true;
	} // PrintMembers
} // ConnectionStringsSetting
