/*
 * Exposes backup management as authorized HTTP actions: each action first checks write or read
 * permission for BackupPolicy, then hands the work to DbBackupService, which passes it to the
 * backup creator. Restores can name an existing backup by timestamp or come from an uploaded file.
 * Both restore actions dispose the injected repository before restoring. Listing streams backup
 * timestamps newest first, paged by the search filter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Security.Backups;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Security.DataProtection.Backups
{
    /// <summary>
    /// Abstract, so a concrete subclass supplies routing and the dependencies, which it passes up
    /// through the protected constructor.
    /// </summary>
    public abstract class BackupPolicyController : GenericController
    {
        private readonly IAuthzService _authz;
        private readonly DbBackupService _dbBackup;
        private readonly IRepository<BackupPolicy> _repository;

        protected BackupPolicyController(IRepository<BackupPolicy> repository, IAuthzService authz,
            DbBackupService dbBackupService, Factory factory) : base(factory)
        {
            _repository = repository;
            _authz = authz;
            _dbBackup = dbBackupService;
        }

        public async Task<IActionResult> Add(CancellationToken token)
        {
            await _authz.EnsureCanWrite<BackupPolicy>(token);
            return await _dbBackup.Create(token);
        }



        [HttpPatch]
        public async Task<IActionResult> Restore([FromQueryCase("dateTime")] DateTimeOffset dateTime,
            CancellationToken token)
        {
            await _authz.EnsureCanWrite<BackupPolicy>(token);
            // After this the repository is disposed, so nothing later in this request may use it
            // through this controller.
            await _repository.DisposeAsync();
            return await _dbBackup.Restore(dateTime, token);
        }

        [HttpPost]
        [RequestSizeLimit(1024 * 1000 * 1000)] //1GB file
        public async Task<IActionResult> Restore(IFormFile file, CancellationToken token)
        {
            await _authz.EnsureCanWrite<BackupPolicy>(token);
            await _repository.DisposeAsync();
            // The upload stream is disposed when the restore task finishes, so the restore must
            // read all of it before returning.
            await using (Stream fileStream = file.OpenReadStream())
                return await _dbBackup.Restore(file.FileName, fileStream, token);
        }

        public async Task<IActionResult> Delete([FromQueryCase("dateTime")] DateTimeOffset dateTime,
            CancellationToken token)
        {
            await _authz.EnsureCanWrite<BackupPolicy>(token);
            return await _dbBackup.Delete(dateTime, token);
        }

        [RequestSizeLimit(1024 * 1000 * 1000)] //1GB file
        [HttpGet]
        public async Task<IActionResult> Download([FromQueryCase("dateTime")] DateTimeOffset dateTime,
            CancellationToken token)
        {
            await _authz.EnsureCanWrite<BackupPolicy>(token);
            return await _dbBackup.Download(dateTime, token);
        }

        /// <summary>
        /// This is an async iterator, so the read check runs only when enumeration starts and not
        /// when the action is called.
        /// </summary>
        public async IAsyncEnumerable<BackupPolicyModel> All([FromQuery] SearchFilter searchFilter,
            [EnumeratorCancellation] CancellationToken token)
        {
            await _authz.EnsureCanRead<BackupPolicy>(token);
            await foreach (BackupPolicyModel backup in _dbBackup.Backups(token)
                               .OrderByDescending(m => m)
                               .Skip(searchFilter.Skip)
                               .Take(searchFilter.Take)
                               .Select(m => new BackupPolicyModel { CreatedOn = m.LocalDateTime })
                               .WithCancellation(token))
                yield return backup;
        }
    }
}
