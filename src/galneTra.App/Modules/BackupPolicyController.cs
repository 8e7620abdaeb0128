/*
 * Exposes the Security library's backup-policy controller in this app's namespace. The subclass
 * adds nothing and passes its repository, authorization service, database backup service and
 * factory to the base unchanged.
 */
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Security.DataProtection.Backups;
using galneTra.Security.Standard;

namespace galneTra.App.Modules;

public class BackupPolicyController(IRepository<BackupPolicy> repository,
        IAuthzService authz,
        DbBackupService dbBackupService,
        Factory factory)
    : galneTra.Security.DataProtection.Backups.BackupPolicyController(repository, authz, dbBackupService, factory);
