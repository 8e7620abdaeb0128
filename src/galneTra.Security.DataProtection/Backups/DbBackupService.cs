/*
 * Wraps an IDbBackupCreator and adds work around creating a backup. It loads the stored policy,
 * puts the system in read-only maintenance if a maintenance service is registered, and runs the
 * creator. It then always leaves maintenance and records telemetry. Restore, delete, download and
 * listing pass straight through to the creator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Definitions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Telemetry;
using galneTra.Security.Standard.DataProtection;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Security.DataProtection.Backups
{
    public class DbBackupService : BaseAPI
    {
        private readonly IDbBackupCreator _dbBackupCreator;
        private readonly IRepository<BackupPolicy> _repository;
        /// <summary>
        /// This is optional, and when it is null, backups run without switching the system to
        /// read-only.
        /// </summary>
        private readonly IMaintenanceService? _maintenance;

        /// <summary>
        /// Lazy, so telemetry is created on the first completed Create and not at construction.
        /// </summary>
        private readonly Lazy<ITelemetry> _lazyTelemetry;

        public DbBackupService(IDbBackupCreator dbBackupCreator, IRepository<BackupPolicy> repository,
            Factory factory, IMaintenanceService? maintenance = null) : base(factory)
        {
            _dbBackupCreator = dbBackupCreator;
            _repository = repository;
            _maintenance = maintenance;

            _lazyTelemetry = new Lazy<ITelemetry>(factory.New<ITelemetry>);
        }

        public async Task<IActionResult> Create(CancellationToken token)
        {
            IAsyncDisposable? maintenanceMode = null;
            try
            {
                BackupPolicy? policy = null;
                // A failed policy lookup is swallowed, and the creator then receives a null
                // policy.
                try
                {
                    policy = await _repository.Of<BackupPolicy>(true).FirstOrDefaultAsync(token);
                }
                catch
                {
                    // ignored
                }

                // Read-only mode carries an error that tells callers the backup is in progress, so
                // writes are refused while the backup runs.
                if (_maintenance != null)
                    maintenanceMode = await _maintenance.EnterReadOnly(
                        new Error(Lang.The_database_is_being_backed_up, Lang.MaintenanceThe_system_is_in_read_only_mode__please_retry_later_),
                        token);

                if (await _dbBackupCreator.Create(policy, token) is Error error)
                    return error;
                return Ok;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return Error(e);
            }
            finally
            {
                // Disposing the handle leaves read-only mode, even when the creator failed or
                // threw.
                if (maintenanceMode != null)
                    await maintenanceMode.DisposeAsync();

                // This runs on success, on a returned error and on an exception alike.
                _lazyTelemetry.Value
                    .Completed("DbBackupService", ("BackupPolicy", "Create"));
            }
        }

        public Task<IActionResult> Restore(DateTimeOffset dateTime, CancellationToken token) =>
            _dbBackupCreator.Restore(dateTime, token);

        /// <summary>
        /// The backup date is taken from the uploaded file's name through MakeDate, not from the
        /// file's content.
        /// </summary>
        public Task<IActionResult> Restore(string fileName, Stream fileStream, CancellationToken token) =>
            _dbBackupCreator.Restore(IDbBackupCreator.MakeDate(fileName), fileStream, token);

        public Task<IActionResult> Delete(DateTimeOffset dateTime, CancellationToken token) =>
            _dbBackupCreator.Delete(dateTime, token);

        public Task<IActionResult> Download(DateTimeOffset dateTime, CancellationToken token) =>
            _dbBackupCreator.Download(dateTime, token);

        public IAsyncEnumerable<DateTimeOffset> Backups(CancellationToken token) => _dbBackupCreator.Backups(token);
    }
}
