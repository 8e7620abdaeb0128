/*
 * Implements the backup-creator contract for SQL Server by answering each create, restore, delete
 * and download request with an OK result from the base API, without touching any data or files,
 * and by listing no backups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Security.Standard.DataProtection;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Data.SqlServer;
public class SqlServerBackupCreator : BaseAPI, IDbBackupCreator
{
    public SqlServerBackupCreator ( Factory factory ) : base(factory)
    {
    }

    /// <summary>
    /// The policy and token are ignored, and OkAsync from BaseAPI supplies the result.
    /// </summary>
    public Task<IActionResult> Create ( BackupPolicy policy , CancellationToken token )
    {
        return OkAsync( );
    }

    public Task<IActionResult> Restore ( DateTimeOffset dateTime , CancellationToken token )
    {
        return OkAsync( );
    }
    /// <summary>
    /// This overload is answered the same way: the stream is neither read nor disposed here.
    /// </summary>
    public Task<IActionResult> Restore ( DateTimeOffset dateTime , Stream fileStream , CancellationToken token )
    {
        return OkAsync( );
    }

    public Task<IActionResult> Delete ( DateTimeOffset dateTime , CancellationToken token )
    {
        return OkAsync( );
    }
    public Task<IActionResult> Download ( DateTimeOffset dateTime , CancellationToken token )
    {
        return OkAsync( );
    }
    /// <summary>
    /// Callers asking for backup times get an empty sequence.
    /// </summary>
    public IAsyncEnumerable<DateTimeOffset> Backups ( CancellationToken token )
    {
        return AsyncEnumerable.Empty<DateTimeOffset>( );
    }
}
