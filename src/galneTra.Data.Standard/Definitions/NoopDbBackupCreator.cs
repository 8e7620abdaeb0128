/*
 * Implements the backup contract without doing any work: create, restore (with or without an
 * uploaded stream), delete and download each finish at once with an empty MVC result, and the
 * backup listing yields no dates. None of the arguments, including the cancellation token, are
 * looked at, so every call succeeds in any order.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Security.Standard.DataProtection;
using System.Linq;

namespace galneTra.Data.Standard.Definitions;

public class NoopDbBackupCreator : IDbBackupCreator
{
    public Task<IActionResult> Create(BackupPolicy policy, CancellationToken token)
    {
        var emptyResult = new EmptyResult();
        // Upcasting first makes Task.FromResult build a Task<IActionResult>; a Task<EmptyResult>
        // would not convert to it, because Task is not covariant.
        var actionResult = emptyResult as IActionResult;
        return Task.FromResult(actionResult);
    }

    public Task<IActionResult> Restore(DateTimeOffset dateTime, CancellationToken token)
    {
        var emptyResult = new EmptyResult();
        var actionResult = emptyResult as IActionResult;
        return Task.FromResult(actionResult);
    }

    /// <summary>
    /// The stream is neither read nor closed here, so whoever passed it still owns it.
    /// </summary>
    public Task<IActionResult> Restore(DateTimeOffset dateTime, Stream fileStream, CancellationToken token)
    {
        var emptyResult = new EmptyResult();
        var actionResult = emptyResult as IActionResult;
        return Task.FromResult(actionResult);
    }

    public Task<IActionResult> Delete(DateTimeOffset dateTime, CancellationToken token)
    {
        var emptyResult = new EmptyResult();
        var actionResult = emptyResult as IActionResult;
        return Task.FromResult(actionResult);
    }

    public Task<IActionResult> Download(DateTimeOffset dateTime, CancellationToken token)
    {
        var emptyResult = new EmptyResult();
        var actionResult = emptyResult as IActionResult;
        return Task.FromResult(actionResult);
    }

    public IAsyncEnumerable<DateTimeOffset> Backups(CancellationToken token)
    {
        // Anyone enumerating this sees the sequence end at once, with no items.
        return AsyncEnumerable.Empty<DateTimeOffset>();
    }
}
