/*
 * Derives every database path and connection string from one optional Store location, so changing
 * Store moves the SQLite file, its encrypted counterpart, the health-check databases and the
 * files, keys and backup folders together. File names combine a letter chosen by whether Store is
 * InLocalAppData2 with the major part of Version, so a new major version points at a new database
 * file instead of reusing the old one. The SQL Server strings fall back to a LocalDB instance
 * attaching the encrypted file unless a value has been assigned. DbFile is the one cached path: it
 * is computed on first read and then kept, so set Store before reading it.
 */
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition;
using Microsoft.Data.Sqlite;
using System;
using System.IO;
using System.Net;
using System.Security;

namespace galneTra.Platform.Models.Settings
{
    /// <summary>
    /// Provides <see cref="ConnectionStringsSetting"/>
    /// </summary>
    [Setting]
    public record ConnectionStringsSetting : SettingBase
    {
        /// <summary>
        /// _dbFile
        /// </summary>
        private string _dbFile;

        /// <summary>
        /// _healthChecksSqlServer
        /// </summary>
        private string _healthChecksSqlServer;

        /// <summary>
        /// _sqlServer
        /// </summary>
        private string _sqlServer;

        /// <summary>
        /// Gets the migration asssembly name.
        /// </summary>
        public string MigrationAssemblyName { get; set; }

        /// <summary>
        /// Gets the <see cref="SecureString"/> of <see cref="ConnectionStringsSetting"/>.
        /// </summary>
        public SecureString SecureString
        {
            // A new read-only SecureString is built on every read, so each caller owns its own
            // instance and may dispose it without affecting others.
            get
            {
                var result = new SecureString();

                foreach (var c in "DB_PASSWORD_PLACEHOLDER")
                    result.AppendChar(c);
                result.MakeReadOnly();

                return result;
            }
        }

        /// <summary>
        /// Gets the store.
        /// </summary>
        public DbLocation? Store { get; set; }

        /// <summary>
        /// Gets the name of the db.
        /// </summary>
        public string DbName => $"db.{(Store == DbLocation.InLocalAppData2 ? "e" : "v")}{Version.Major}";

        /// <summary>
        /// Gets the name of the encrypted db.
        /// </summary>
        public string DbNameEncrypted => $"db.{(Store == DbLocation.InLocalAppData2 ? "m" : "a")}{Version.Major}";

        /// <summary>
        /// Gets the new backup.
        /// </summary>
        public
        (
            DateTimeOffset Date, 
            Uri DbBackupFile, 
            DirectoryInfo BackupDir,
            string DbName, 
            Uri DbFile,
            DirectoryInfo ApplicationFilesDir,
            DirectoryInfo KeyDir,
            ValueTuple<DirectoryInfo> Dirs
        ) NewBackup
        {
            // Each read prepares a new backup set and creates a temporary staging folder as a side
            // effect. Read it once per backup and reuse the tuple.
            get
            {
                var now = DateTimeOffset.UtcNow; 
                // The stamp has twelve digits, two each for year, month, day, hour, minute and
                // second. Two reads within the same second therefore yield the same name.
                var backupFolderName = $"{now:yyMMddHHmmss}";
                // Only the target path is built here: the stamp plus the product name as
                // extension, inside the backup folder. No file is written.
                var newDbBackupFile = Path.Combine(BackupDir().FullName, $"{backupFolderName}.{AssemblyHelper.AssemblyProduct}");
                // Staging goes under the system temp path, in a product-named folder with one
                // subfolder per stamp.
                var backupDir = Path.Combine(Path.GetTempPath(), AssemblyHelper.AssemblyProduct, (backupFolderName ?? string.Empty));

                Directory.CreateDirectory(backupDir);

                return
                (
                    now, 
                    new Uri(newDbBackupFile), 
                    new DirectoryInfo(backupDir),
                    DbName, 
                    new Uri(DbFile), 
                    FilesDir(), 
                    KeysDir(),
                    new ValueTuple<DirectoryInfo>(FilesHelper.Directory(Store))
                );
            }
        }

        /// <summary>
        /// Gets the sqlite.
        /// </summary>
        public string Sqlite => $"Data Source={DbFile};Cache=Shared";

        /// <summary>
        /// Gets the encrypted sqlite.
        /// </summary>
        public string SqliteEncrypted => new SqliteConnectionStringBuilder($"Data Source={DbFileEncrypted};Cache=Shared")
        {
            Mode = SqliteOpenMode.ReadWriteCreate,
            Cache = SqliteCacheMode.Shared,
            Password = new NetworkCredential(string.Empty, SecureString).Password ?? string.Empty,
        }.ConnectionString;

        /// <summary>
        /// Gets the health checks sqlite.
        /// </summary>
        public string HealthChecksSqlite => $"Data Source={Path.Combine(FilesHelper.Directory(Store).FullName, $"{DbNameEncrypted}.h")}";

        /// <summary>
        /// Gets the sql server.
        /// </summary>
        public string SqlServer
        {
            get
            {
                // An assigned connection string wins unless IsEmpty reports it as empty, in which
                // case the LocalDB default below is used.
                if (!_sqlServer.IsEmpty())
                    return _sqlServer;

                // The default attaches the encrypted database file, recomputed from Store on each
                // read, to the per-user LocalDB instance with integrated authentication.
                return $@"Server=(localdb)\mssqllocaldb;AttachDBFilename={DbFileEncrypted};Trusted_Connection=True;MultipleActiveResultSets=true";
            }
            set
            {
                _sqlServer = value;
            }
        }

        /// <summary>
        /// Gets the health checks sql server.
        /// </summary>
        public string HealthChecksSqlServer
        {
            get
            {
                if (!_healthChecksSqlServer.IsEmpty())
                    return _healthChecksSqlServer;

                // Works like SqlServer, but the attached file is named health plus the same letter
                // and major version. It sits in the store directory, joined with a literal
                // backslash.
                return $@"Server=(localdb)\mssqllocaldb;AttachDBFilename={FilesHelper.Directory(Store).FullName}\health.{(Store == DbLocation.InLocalAppData2 ? "e" : "v")}{Version.Major};Trusted_Connection=True;MultipleActiveResultSets=true";
            }
            set
            {
                _healthChecksSqlServer = value;
            }
        }

        /// <summary>
        /// Gets the file db encrypted.
        /// </summary>
        public string DbFileEncrypted => new Uri(Path.Combine(FilesHelper.Directory(Store).FullName, DbNameEncrypted)).LocalPath;

        /// <summary>
        /// Gets the file db.
        /// </summary>
        public string DbFile
        {
            get
            {
                // The default path is computed only once, so later changes to Store do not move
                // it. Assigning null makes the next read recompute it.
                _dbFile ??= new Uri(Path.Combine(FilesHelper.Directory(Store).FullName, DbName)).LocalPath;

                return _dbFile;
            }
            set
            {
                _dbFile = value;
            }
        }

        /// <summary>
        /// Gets the files dir.
        /// </summary>
        public DirectoryInfo FilesDir() => FilesHelper.Directory(Store, "files");

        /// <summary>
        /// Gets the keys dir.
        /// </summary>
        private DirectoryInfo KeysDir() => FilesHelper.Directory(Store, "keys");

        /// <summary>
        /// Gets the license file.
        /// </summary>
        /// <param name="machineName">Name of the machine.</param>
        public Uri LicenseFile(string machineName) => new Uri(Path.Combine(KeysDir().FullName, $"{machineName}.lic"));

        /// <summary>
        /// Gets the data protection dir, creating it if needed.
        /// </summary>
        public DirectoryInfo DataProtectionDir()
        {
            // The folder sits inside the keys directory, next to the licence files named after the
            // machine.
            var dir = Path.Combine(KeysDir().FullName, "dataProtection");

            if (Directory.Exists(dir)) return new DirectoryInfo(dir);

            Directory.CreateDirectory(dir);

            return new DirectoryInfo(dir);
        }

        /// <summary>
        /// Gets the backup dir.
        /// </summary>
        public DirectoryInfo BackupDir() => FilesHelper.Directory(Store, "backup");
    }
}
