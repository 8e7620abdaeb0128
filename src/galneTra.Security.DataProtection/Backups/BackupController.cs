/*
 * Serves HTTP actions for creating, listing, downloading, deleting and restoring database backups,
 * with the work itself done by DbBackupService. Every action first awaits an authorisation check
 * on DbBackup and then returns the service's result unchanged. Listing requires read permission,
 * and every other action, downloading included, requires write permission. Both restore actions
 * dispose the injected repository before the service is called.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Security.Backups;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DbBackup = galneTra.Platform.Models.Security.DataProtection.BackupPolicy;

namespace galneTra.Security.DataProtection.Backups {
    public class BackupController : GenericController {
        private readonly IAuthzService _authz;
        private readonly DbBackupService _dbBackup;
        private readonly IRepository<DbBackup> _repository;
        public BackupController(IRepository<DbBackup> repository, IAuthzService authz, DbBackupService dbBackupService, Factory factory)
            : base(factory) {
            _repository = repository;
            _authz = authz;
            _dbBackup = dbBackupService;
        }

        public async Task<IActionResult> Add(CancellationToken token) {
            await _authz.EnsureCanWrite<DbBackup>(token);
            return await _dbBackup.Create(token);
        }

        [HttpPatch]
        public async Task<IActionResult> Restore([FromQuery] DateTimeOffset dateTime, CancellationToken token) {
            await _authz.EnsureCanWrite<DbBackup>(token);
            // The repository is released before the restore starts, and this request does not
            // touch it afterwards.
            await _repository.DisposeAsync();
            return await _dbBackup.Restore(dateTime, token);
        }

        [HttpPost]
        [RequestSizeLimit(1024000000)]
        public async Task<IActionResult> Restore(IFormFile file, CancellationToken token) {
            await _authz.EnsureCanWrite<DbBackup>(token);
            await _repository.DisposeAsync();
            // Because of await using, the upload stream stays open until the awaited restore
            // completes, and only then is it disposed.
            await using Stream fileStream = file.OpenReadStream();
            return await _dbBackup.Restore(file.FileName, fileStream, token);
        }

        public async Task<IActionResult> Delete([FromQuery] DateTimeOffset dateTime, CancellationToken token) {
            await _authz.EnsureCanWrite<DbBackup>(token);
            return await _dbBackup.Delete(dateTime, token);
        }

        [HttpGet]
        [RequestSizeLimit(1024000000)]
        public async Task<IActionResult> Download([FromQuery] DateTimeOffset dateTime, CancellationToken token) {
            await _authz.EnsureCanWrite<DbBackup>(token);
            return await _dbBackup.Download(dateTime, token);
        }
        /// <summary>
        /// This is an async iterator, and EnumeratorCancellation routes the request's token into
        /// the enumeration.
        /// </summary>
        public async IAsyncEnumerable<BackupModel> All([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token) {
            await _authz.EnsureCanRead<DbBackup>(token);
            // Backups are sorted by their own value, newest first, and each is then converted to
            // the server's local time before it is streamed back.
            await foreach (BackupModel backup in _dbBackup.Backups(token).OrderByDescending(e => e).Select(e => new BackupModel { CreatedOn = e.LocalDateTime }))
                yield return backup;
        }
    }
}
